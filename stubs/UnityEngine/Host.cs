// Stand-in for the engine's host side, no engine API: scene layouts, the frame loop, contacts and input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Component> pending = new List<Component> ();
		static readonly Dictionary<string, Action> layouts = new Dictionary<string, Action> ();
		static readonly List<(GameObject a, GameObject b)> touches = new List<(GameObject, GameObject)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static double time;
		internal static string scene = "";
		public static bool quit;

		public static IEnumerable<GameObject> Objects => objects;
		public static IEnumerable<Component> Components (GameObject o) => o.components;

		public static void Register (string name, Action layout) => layouts [name] = layout;

		// starts afresh: drops every object, kept or not, and loads the scene
		public static void Boot (string name) {
			objects.ToList ().ForEach (Kill);
			touches.Clear ();
			Input.held.Clear ();
			Input.down.Clear ();
			Input.up.Clear ();
			Input.axes.Clear ();
			time = 0;
			Time.timeScale = 1;
			quit = false;
			Load (name);
		}

		internal static void Load (string name) {
			if (!layouts.TryGetValue (name, out var layout)) {
				Console.Error.WriteLine ($"Scene '{name}' couldn't be loaded: it was not registered.");
				return;
			}
			objects.Where (o => !o.kept).ToList ().ForEach (Kill);
			scene = name;
			layout ();
		}

		static void Kill (GameObject o) {
			o.destroyed = true;
			o.components.ForEach (c => c.destroyed = true);
			objects.Remove (o);
			pending.RemoveAll (c => c.destroyed);
		}

		/// <summary>
		/// Components added since the last frame get Awake and Start here, where Unity calls Awake
		/// as soon as a component is added. Each call also runs exactly steps fixed steps, where
		/// Unity runs as many as the elapsed time needs.
		/// </summary>
		public static void Frame (int steps = 1) {
			Time.deltaTime = 0.02f * Time.timeScale;
			time += Time.deltaTime;
			var starting = pending.Where (c => c.gameObject.activeSelf).ToList ();
			pending.RemoveAll (starting.Contains);
			starting.ForEach (c => Send (c, "Awake"));
			starting.ForEach (c => Send (c, "Start"));
			for (int i = 0; i < steps && Time.timeScale > 0; i++) {
				Broadcast ("FixedUpdate");
				touches.RemoveAll (t => !t.a || !t.b);
				foreach (var (a, b) in touches.ToList ()) {
					Tell (a, "OnTriggerStay", b.GetComponent<Collider> ());
					Tell (b, "OnTriggerStay", a.GetComponent<Collider> ());
				}
			}
			Broadcast ("Update");
			Broadcast ("LateUpdate");
			objects.Where (o => o.due <= time + 1e-6).ToList ().ForEach (Kill);
			Input.down.Clear ();
			Input.up.Clear ();
		}

		static void Broadcast (string method) {
			foreach (var o in objects.ToList ())
				if (o.activeSelf)
					foreach (var c in o.components.ToList ())
						if (!pending.Contains (c)) Send (c, method);
		}

		internal static void Tell (GameObject o, string method, object arg) => o.components.ToList ().ForEach (c => Send (c, method, arg));

		// calls a public or private method by name; an exception is logged and the frame goes on
		static void Send (Component c, string method, object arg = null) {
			if (!c) return;
			var key = (c.GetType (), method);
			if (!methods.TryGetValue (key, out var m))
				methods [key] = m = key.Item1.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke (c, m.GetParameters ().Length > 0 ? new [] { arg } : null);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine ($"{e.InnerException.GetType ().Name} in {key.Item1.Name}.{method}: {e.InnerException.Message}");
			}
		}

		public static void Hit (GameObject a, GameObject b) {
			Tell (a, "OnCollisionEnter", new Collision (b));
			Tell (b, "OnCollisionEnter", new Collision (a));
		}

		/// <summary>
		/// Unity would send OnTriggerEnter when a contact starts; here a pair only gets
		/// OnTriggerStay on later fixed steps.
		/// </summary>
		public static void Touch (GameObject a, GameObject b) => touches.Add ((a, b));

		public static void Leave (GameObject a, GameObject b) {
			touches.RemoveAll (t => t.a == a && t.b == b || t.a == b && t.b == a);
			Tell (a, "OnTriggerExit", b.GetComponent<Collider> ());
			Tell (b, "OnTriggerExit", a.GetComponent<Collider> ());
		}

		public static void Press (KeyCode key) {
			Input.held.Add (key);
			Input.down.Add (key);
		}

		public static void Release (KeyCode key) {
			Input.held.Remove (key);
			Input.up.Add (key);
		}

		public static void Axis (string name, float value) => Input.axes [name] = value;
	}
}
