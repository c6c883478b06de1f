// The start: does the host's part for the scripts. It lays out the scenes, plays frames and
// contacts from commands read one a line, and prints what the screen would show.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register ();
Host.Boot ("MainMenu");
Host.Frame ();
Console.WriteLine (Status ());
string line;
while (!Host.quit && (line = Console.ReadLine ()) != null) {
	line = line.Trim ();
	if (line == "" || line.StartsWith ('#')) continue;
	Console.WriteLine ("> " + line);
	string [] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	try {
		switch (w [0]) {
		case "press": Host.Press (Enum.Parse<KeyCode> (w [1])); break;
		case "release": Host.Release (Enum.Parse<KeyCode> (w [1])); break;
		case "axis": Host.Axis (w [1], float.Parse (w [2])); break;
		case "move": Find (w [1]).transform.position = new Vector3 (float.Parse (w [2]), float.Parse (w [3]), float.Parse (w [4])); break;
		case "hit": Host.Hit (Find (w [1]), Find (w [2])); break;
		case "touch": Host.Touch (Find (w [1]), Find (w [2])); break;
		case "leave": Host.Leave (Find (w [1]), Find (w [2])); break;
		case "click": Find (w [1]).SendMessage (w [2], w.Length > 3 ? w [3] : null); break;
		case "wait":
			for (int i = 0; i < Math.Round (float.Parse (w [1]) / 0.02); i++) Host.Frame ();
			Console.WriteLine (Status ());
			break;
		case "show": Show (Find (w [1])); break;
		default: Console.WriteLine ($"unknown command '{w [0]}'"); break;
		}
	} catch (Exception e) when (e is ArgumentException or FormatException or IndexOutOfRangeException) {
		Console.WriteLine (e.Message);
	}
}

static GameObject Find (string name) => GameObject.Find (name) ?? throw new ArgumentException ($"no object named '{name}'");

// the scene, the game time and the music; the camera's animation on the menu, the HUD in a level
static string Status () {
	var music = GameObject.Find ("AudioManager")?.GetComponent<AudioSource> ();
	string s = $"[{SceneManager.GetActiveScene ().name} {Time.time:F2}s] music: {(music && music.isPlaying ? music.clip.name : "none")}";
	var camera = GameObject.Find ("Main Camera")?.GetComponent<Animator> ();
	if (camera) s += $" | camera: {camera.state}";
	var ui = GameObject.Find ("UI")?.GetComponent<UIBehaviour> ();
	if (ui) {
		var menus = new [] { ui.pauseMenu, ui.winMenu, ui.loseMenu }.Where (m => m.activeSelf).Select (m => m.name);
		s += $" | {ui.timer.text} | {ui.towers.text} | {ui.speed.text} | health {ui.health.fillAmount:F2} {ui.health.color}"
			+ $" | hint \"{ui.playerText.text}\" | menus: {string.Join (", ", menus.DefaultIfEmpty ("none"))} | timeScale {Time.timeScale}";
	}
	return s;
}

// where the object is and faces, and each component's public fields, as the Inspector shows them
static void Show (GameObject o) {
	Console.WriteLine ($"{o.name} at {o.transform.position} facing {o.transform.forward}");
	foreach (var c in Host.Components (o).Skip (1))
		Console.WriteLine ($"  {c.GetType ().Name} {Fields (c)}");
}

static string Fields (object o) =>
	string.Join (", ", o.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance).Select (f => $"{f.Name}={Format (f.GetValue (o))}"));

static string Format (object v) => v switch {
	Object u => u ? u.name : "None",
	IList list => $"[{string.Join ("; ", list.Cast<object> ().Select (Format))}]",
	AxleInfo axle => $"{{{Fields (axle)}}}",
	_ => $"{v}"
};
