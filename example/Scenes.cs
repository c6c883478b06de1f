// The two scenes, laid out in code as the editor would have saved them: the objects, their
// components and the values set in the Inspector.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the MainMenu and Level scenes in code and registers each builder with Host, which runs it
/// again on every load of that scene name. Register has to run before Host.Boot or Host.Load names
/// a scene; a name with no layout is refused with an error and nothing is loaded. The builders
/// create objects through Place, Solid, Prefab and Bullet, assign script fields directly, and set
/// private fields through Serialized. Prefab objects stay inactive, so the frame loop and
/// GameObject.Find pass over them and only their clones take part.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Registering again replaces the layouts under the same names instead of adding second copies.
	/// </summary>
	public static void Register () {
		Host.Register ("MainMenu", MainMenu);
		Host.Register ("Level", Level);
	}

	/// <summary>
	/// Every coordinate is a world position, so a child that should sit on its parent is given the
	/// parent's coordinates explicitly, as the turret rotators are. A null parent leaves the object
	/// at the root.
	/// </summary>
	static GameObject Place (string name, float x = 0, float y = 0, float z = 0, GameObject parent = null) {
		var o = new GameObject (name);
		o.transform.position = new Vector3 (x, y, z);
		o.transform.parent = parent?.transform;
		return o;
	}

	// a private [SerializeField] field, as the editor sets it
	static void Serialized (object target, string field, object value) =>
		target.GetType ().GetField (field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue (target, value);

	// prefabs are assets, not scene objects: inactive here, so only their clones take part
	static GameObject Prefab (string name, string tag = "Untagged") {
		// Instantiate copies the tag to every clone, which is how each bullet clone keeps
		// playerBullet or turretBullet.
		var o = new GameObject (name) { tag = tag };
		// Host.Frame neither starts nor updates the components of inactive objects, and
		// GameObject.Find skips them. A search for "PlayerBullet" therefore finds nothing; only
		// clones named "PlayerBullet(Clone)" show up.
		o.SetActive (false);
		return o;
	}

	// an object that takes part in contacts
	static GameObject Solid (string name, string tag, float x, float y, float z) {
		var o = Place (name, x, y, z);
		o.tag = tag;
		// Physics.Raycast only counts objects that have a Collider, so the wall made through Solid
		// can block a ray.
		o.AddComponent<Collider> ();
		return o;
	}

	static GameObject Bullet (string name, string tag) {
		var o = Prefab (name, tag);
		o.AddComponent<Rigidbody> ();
		o.AddComponent<BulletBehaviour> ();
		o.AddComponent<Collider> ();
		return o;
	}

	// both scenes' buttons call it; it clicks with its AudioSource
	static void LevelManagerWithClick () {
		var levelManager = new GameObject ("LevelManager");
		levelManager.AddComponent<AudioSource> ();
		levelManager.AddComponent<LevelManager> ();
	}

	static void MainMenu () {
		var audio = new GameObject ("AudioManager").AddComponent<AudioManager> ();
		// musicTrack1 holds the level clip and musicTrack2 the menu clip; the music test expects
		// MenuMusic on the menu and LevelMusic in the level.
		Serialized (audio, "musicTrack1", new AudioClip { name = "LevelMusic" });
		Serialized (audio, "musicTrack2", new AudioClip { name = "MenuMusic" });
		LevelManagerWithClick ();
		var camera = new GameObject ("Main Camera");
		// The Animator is the one on "Main Camera" itself, which is the one Program's status line
		// reads.
		camera.AddComponent<mainMenuBehaviour> ().anim = camera.AddComponent<Animator> ();
		// The Level layout builds the same GameBehaviour type but leaves mainMenu false.
		new GameObject ("GameManager").AddComponent<GameBehaviour> ().mainMenu = true;
	}

	static void Level () {
		GameObject playerBullet = Bullet ("PlayerBullet", "playerBullet"), turretBullet = Bullet ("TurretBullet", "turretBullet");
		// The player and every turret share these two prefabs, and the mines use the same
		// explosion.
		GameObject explosion = Prefab ("Explosion"), deathSound = Prefab ("DeathSound");
		deathSound.AddComponent<AudioSource> ();

		var player = Place ("Player");
		player.AddComponent<Collider> ();
		var car = player.AddComponent<PlayerBehaviour> ();
		car.rb = player.AddComponent<Rigidbody> ();
		// AddRelativeForce divides by mass, so a force of 50000 applied for one 0.02 s step raises
		// the speed by 50000 × 0.02 / 1000 = 1.
		car.rb.mass = 1000;
		car.hitSource = player.AddComponent<AudioSource> ();
		car.hit = new AudioClip { name = "Hit" };
		// The wheels are children placed at the player's corners: x -1 on the left and 1 on the
		// right, z 1.5 at the front and -1.5 at the rear.
		WheelCollider Wheel (string name, float x, float z) => Place (name, x, 0, z, player).AddComponent<WheelCollider> ();
		// Index 0 steers and index 1 drives, and the torque test reads the axles in that order.
		car.axleInfos = new List<AxleInfo> {
			new AxleInfo { leftWheel = Wheel ("FrontLeftWheel", -1, 1.5f), rightWheel = Wheel ("FrontRightWheel", 1, 1.5f), steering = true },
			new AxleInfo { leftWheel = Wheel ("RearLeftWheel", -1, -1.5f), rightWheel = Wheel ("RearRightWheel", 1, -1.5f), motor = true }
		};
		// the wheel meshes sit under the left colliders
		car.whl1 = Place ("Wheel1", -1, 0, 1.5f, car.axleInfos [0].leftWheel.gameObject).transform;
		car.whl2 = Place ("Wheel2", 1, 0, 1.5f, player).transform;
		car.whl3 = Place ("Wheel3", -1, 0, -1.5f, car.axleInfos [1].leftWheel.gameObject).transform;
		car.whl4 = Place ("Wheel4", 1, 0, -1.5f, player).transform;
		car.gun1 = Place ("Gun1", -0.5f, 0.5f, 2, player);
		car.gun1.AddComponent<AudioSource> ();
		car.gun2 = Place ("Gun2", 0.5f, 0.5f, 2, player);
		car.gun2.AddComponent<AudioSource> ();
		car.bullet = playerBullet;
		car.deathParticle = explosion;
		car.deathSound = deathSound;
		car.maxMotorTorque = 100;
		car.maxSteeringAngle = 30;
		// The camera starts 3 units up and 6 behind the player's start. The death test expects it
		// to lose this parent and to circle once the player is gone.
		Place ("Camera", 0, 3, -6, player).AddComponent<DeathCamera> ();

		// the clock ticks before the HUD draws it
		var game = new GameObject ("GameManager").AddComponent<GameBehaviour> ();
		// Host broadcasts to objects in the order they were created, so GameManager's Update runs
		// before the UI's in every frame.
		var ui = new GameObject ("UI").AddComponent<UIBehaviour> ();
		car.UI = ui.gameObject;
		ui.player = player;
		ui.timer = new GameObject ("Timer").AddComponent<Text> ();
		ui.towers = new GameObject ("Towers").AddComponent<Text> ();
		ui.speed = new GameObject ("Speed").AddComponent<Text> ();
		ui.playerText = new GameObject ("PlayerText").AddComponent<Text> ();
		ui.health = new GameObject ("HealthBar").AddComponent<Image> ();
		ui.pauseMenu = new GameObject ("PauseMenu");
		ui.winMenu = new GameObject ("WinMenu");
		ui.loseMenu = new GameObject ("LoseMenu");
		game.UI = ui.gameObject;
		ui.gameM = game.gameObject;
		LevelManagerWithClick ();

		// Turret1 to Turret5 stand within 70 units of the player's start, the rest beyond; all face -z
		float [,] at = { { 5, 30 }, { 30, 0 }, { -40, 20 }, { 20, -50 }, { -60, -10 }, { 100, 0 }, { 0, 120 }, { -90, 90 }, { 150, 50 }, { 150, 60 } };
		var turrets = new List<GameObject> ();
		// Row i of at gives the turret's x and z; for example row 1, (30, 0), puts Turret2 at x
		// 30, z 0.
		for (int i = 0; i < 10; i++) {
			var turret = Place ("Turret" + (i + 1), at [i, 0], 0, at [i, 1]);
			turret.AddComponent<Collider> ();
			var t = turret.AddComponent<TurretBehaviour> ();
			t.turretRotator = Place ("Rotator", at [i, 0], 0, at [i, 1], turret);
			// A 180° turn about y takes forward (0, 0, 1) to (0, 0, -1).
			t.turretRotator.transform.rotation = Quaternion.Euler (0, 180, 0);
			t.turretGun = Place ("TurretGun", at [i, 0], 1, at [i, 1], t.turretRotator);
			t.gun = t.turretGun.AddComponent<AudioSource> ();
			t.bullet = turretBullet;
			t.particle = explosion;
			t.deathSound = deathSound;
			t.health = 1;
			turrets.Add (turret);
		}
		// the wall hides Turret2 from the player's start
		Solid ("Wall", "Untagged", 15, 1, 0).layer = 11;
		// Turrets 8 and 9 are Turret9 and Turret10 at z 50 and 60, and the door stands between
		// them at z 55.
		Place ("Door", 150, 0, 55).AddComponent<DoorScript> ().Turrets = new List<GameObject> { turrets [8], turrets [9] };

		Solid ("Mine", "mine", 0, 0, 15).AddComponent<MineBehaviour> ().deathParticle = explosion;
		// The homing mine starts about 28.3 units from the origin (√(20² + 20²)), inside the 70
		// the chase test names.
		Solid ("HomingMine", "hMine", 20, 0, 20).AddComponent<hMineBehaviour> ().deathParticle = explosion;
		var saw = Solid ("Saw", "saw", -10, 0, 10);
		// The 90° turn about y makes its forward (1, 0, 0); the saw test expects movement along x
		// while it is turned this way.
		saw.transform.rotation = Quaternion.Euler (0, 90, 0);
		var blade = saw.AddComponent<SawbladeBehaviour> ();
		blade.dist = 1;
		blade.speed = 2;
		Solid ("Terrain", "terrain", 0, -1, 0);
	}
}
