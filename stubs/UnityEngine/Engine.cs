// Stand-in for the engine: the objects and components the scripts call, and no more.
// It renders nothing, sounds nothing and simulates no physics; Host runs it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class SerializeFieldAttribute : Attribute { }

	public enum KeyCode { Space, Escape }

	public enum ForceMode { Impulse }

	public struct RaycastHit { }

	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		// a destroyed object tests false and equals null
		public static implicit operator bool (Object o) => !ReferenceEquals (o, null) && !o.destroyed;
		public static bool operator == (Object a, Object b) => a ? ReferenceEquals (a, b) : !b;
		public static bool operator != (Object a, Object b) => !(a == b);

		/// <summary>
		/// Unlike Unity, the clone is active even when the original is not, its children are not
		/// copied, and its components are shallow copies whose references into the original are not
		/// redirected to the clone.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var clone = new GameObject (original.name + "(Clone)") { tag = original.tag, layer = original.layer };
			foreach (var c in original.components.Skip (1)) clone.Add ((Component)c.Copy ());
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		// goes at the end of the frame in which t seconds have passed
		public static void Destroy (GameObject obj, float t = 0) => obj.due = Math.Min (obj.due, Host.time + t);

		public static void DontDestroyOnLoad (GameObject target) => target.kept = true;

		internal object Copy () => MemberwiseClone ();
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept;
		internal double due = double.MaxValue;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name) {
			this.name = name;
			transform = (Transform)Add (new Transform ());
			Host.objects.Add (this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public void SetActive (bool value) => activeSelf = value;

		public T AddComponent<T> () where T : Component, new () => (T)Add (new T ());

		internal Component Add (Component c) {
			c.gameObject = this;
			components.Add (c);
			Host.pending.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public static GameObject Find (string name) => Host.objects.FirstOrDefault (o => o.activeSelf && o.name == name);

		public void SendMessage (string methodName, object value = null) => Host.Tell (this, methodName, value);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component { }

	// world position and rotation; children don't follow their parent
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public int childCount => Host.objects.Count (o => o.transform.parent == this);
		public Vector3 forward => rotation * Vector3.forward;

		public void Translate (float x, float y, float z) => position += rotation * new Vector3 (x, y, z);
		public void Rotate (float xAngle, float yAngle, float zAngle) => rotation *= Quaternion.Euler (xAngle, yAngle, zAngle);

		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	// velocity changes only; the host places objects
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;

		public void AddRelativeForce (Vector3 force) => velocity += transform.rotation * force * (0.02f / mass);

		// an impulse away from the point, falling linearly to nothing at the radius
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude < explosionRadius)
				velocity += away.normalized * (explosionForce / mass * (1 - away.magnitude / explosionRadius));
		}
	}

	public class Collider : Component { }

	public class WheelCollider : Collider {
		public float steerAngle;
		public float motorTorque;

		public void GetWorldPose (out Vector3 pos, out Quaternion quat) {
			pos = transform.position;
			quat = transform.rotation;
		}
	}

	public class Collision {
		internal Collision (GameObject other) => gameObject = other;
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}

	public static class Physics {
		// a collider on a masked layer ahead along the ray, within maxDistance and half a unit of it
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance, int layerMask) {
			Vector3 d = direction.normalized;
			return Host.objects.Any (o => {
				Vector3 p = o.transform.position - origin;
				float along = Vector3.Dot (p, d);
				return o.activeSelf && (layerMask >> o.layer & 1) == 1 && o.GetComponent<Collider> () != null
					&& along >= 0 && along <= maxDistance && (p - d * along).magnitude <= 0.5f;
			});
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time => (float)Host.time;
		public static float timeScale = 1;
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode> (), down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		/// <summary>
		/// An unset axis gives 0 here, where Unity throws for an undefined name. A set value comes
		/// back as is, with none of Unity's smoothing.
		/// </summary>
		public static float GetAxis (string axisName) => axes.GetValueOrDefault (axisName);
		public static bool GetKey (KeyCode key) => held.Contains (key);
		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
		public static bool GetKeyUp (KeyCode key) => up.Contains (key);
	}

	public static class Application {
		public static void LoadLevel (string name) => Host.Load (name);
		public static void Quit () => Host.quit = true;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true once set, where Unity clears it when the clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
	}

	public class Animator : Component {
		public string state;

		public void Play (string stateName, int layer, float normalizedTime) => state = stateName;
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public float fillAmount = 1;
		public Color color = new Color (1, 1, 1);
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		public static Scene GetActiveScene () => new Scene { name = Host.scene };
	}
}
