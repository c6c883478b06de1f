// One short test a job, through the start's scenes and the stand-in's frames, one test at a time.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Every test starts with Host.Boot, which drops all objects and input, so no test sees another's
/// leftovers. Host and Input are static, which is why parallel runs are switched off.
/// </summary>
public class Jobs {

	/// <summary>
	/// The layouts are registered once, before any test runs.
	/// </summary>
	static Jobs () => Scenes.Register ();

	/// <summary>
	/// At time scale 1 each frame is 0.02 s, so Run(1) is 50 frames and Run(1.02f) is 51; the count
	/// is rounded, not truncated.
	/// </summary>
	static void Run (float seconds) {
		for (int i = 0; i < System.Math.Round (seconds / 0.02); i++) Host.Frame ();
	}

	static GameObject Find (string name) => GameObject.Find (name);
	static T Get<T> (string name) where T : Component => Find (name).GetComponent<T> ();
	/// <summary>
	/// Unlike Find, this also counts inactive objects. A destroyed object stays in the list until
	/// the end of the frame it is due in.
	/// </summary>
	static int Count (string name) => Host.Objects.Count (o => o.name == name);
	static UIBehaviour UI => Get<UIBehaviour> ("UI");

	/// <summary>
	/// SendMessage tries every component of LevelManager. Host passes arg only to a method that
	/// takes a parameter, so a null arg suits quit.
	/// </summary>
	static void Click (string method, string arg = null) => Find ("LevelManager").SendMessage (method, arg);

	/// <summary>
	/// Because press and release both happen before the frame, GetKeyDown and GetKeyUp are true in
	/// that frame and GetKey is false.
	/// </summary>
	static void Tap (KeyCode key) {
		Host.Press (key);
		Host.Release (key);
		Run (0.02f);
	}

	// the main menu, Play, and the level's first frame
	static PlayerBehaviour Level () {
		Host.Boot ("MainMenu");
		Run (0.02f);
		Click ("loadScene", "Level");
		Run (0.02f);
		return Get<PlayerBehaviour> ("Player");
	}

	[Fact]
	public void MusicFollowsTheSceneAndOneAudioManagerStays () {
		Host.Boot ("MainMenu");
		Run (0.02f);
		var music = Get<AudioSource> ("AudioManager");
		Assert.Equal ("MenuMusic", music.clip.name);
		Click ("loadScene", "Level");
		Run (0.02f);
		Assert.Equal ("LevelMusic", music.clip.name);
		Click ("loadScene", "MainMenu");
		Run (0.02f);
		// Only one AudioManager is left, and it is the first one: the kept instance survived both
		// loads.
		Assert.Equal (1, Count ("AudioManager"));
		Assert.Same (music, Get<AudioSource> ("AudioManager"));
		Assert.Equal ("MenuMusic", music.clip.name);
	}

	[Fact]
	public void ButtonsClickFlagTheMusicLoadAndQuit () {
		Host.Boot ("MainMenu");
		Run (0.02f);
		var click = Get<AudioSource> ("LevelManager");
		Click ("loadScene", "Level");
		// No frame has run yet, so the click sound and the scene change both happened inside the
		// SendMessage call.
		Assert.True (click.isPlaying);
		Assert.True (Get<AudioManager> ("AudioManager").loaded);
		Assert.Equal ("Level", SceneManager.GetActiveScene ().name);
		Click ("quit");
		Assert.True (Host.quit);
	}

	[Fact]
	public void MenuCameraRestoresTheTimeScaleAndAnimates () {
		Level ();
		Tap (KeyCode.Escape);
		Click ("loadScene", "MainMenu");
		Run (0.02f);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("cameraAnim", Get<Animator> ("Main Camera").state);
	}

	[Fact]
	public void ClockCountsDownRollsTheMinuteAndLosesAtZero () {
		Level ();
		var game = Get<GameBehaviour> ("GameManager");
		Assert.Equal ("4:60", UI.timer.text);
		Run (1.02f);
		Assert.Equal ("4:59", UI.timer.text);
		// With second set to 1, 52 frames pass one more second; the minute rolls from 4 to 3 and
		// the seconds restart at 60, not at 0.
		game.second = 1;
		Run (1.04f);
		Assert.Equal ("3:60", UI.timer.text);
		game.minute = 0;
		game.second = 1;
		Run (1.04f);
		Assert.Equal ("0:0", UI.timer.text);
		Assert.True (UI.loseMenu.activeSelf);
	}

	[Fact]
	public void EscapeFreezesTimeWithThePauseMenuAndResumes () {
		Level ();
		Tap (KeyCode.Escape);
		float paused = Time.time;
		Run (1);
		// At timeScale 0, Frame adds 0 to time and runs no fixed step, so 50 frames leave
		// Time.time where it was.
		Assert.Equal (paused, Time.time);
		Assert.True (UI.pauseMenu.activeSelf);
		Tap (KeyCode.Escape);
		Assert.Equal (1, Time.timeScale);
		Assert.False (UI.pauseMenu.activeSelf);
	}

	[Fact]
	public void HudDrawsHealthTowersSpeedAndTheWin () {
		var player = Level ();
		Assert.Equal ("Towers: 10", UI.towers.text);
		player.health = 15;
		player.rb.velocity = new Vector3 (3, 4, 0);
		Run (0.02f);
		Assert.Equal (0.5f, UI.health.fillAmount);
		Assert.Equal (Color.yellow, UI.health.color);
		// A velocity of (3, 4, 0) has magnitude √(9 + 16) = 5.
		Assert.Equal ("Speed: 5", UI.speed.text);
		player.health = 8;
		Run (0.02f);
		Assert.Equal (Color.red, UI.health.color);
		player.health = 30;
		UI.towersLeft = 0;
		Run (0.02f);
		Assert.Equal (new Color (0, 190 / 255f, 0), UI.health.color);
		Assert.True (UI.winMenu.activeSelf);
	}

	[Fact]
	public void TorqueGoesToTheMotorAxleAndSteeringToTheSteeringAxle () {
		var player = Level ();
		AxleInfo front = player.axleInfos [0], rear = player.axleInfos [1];
		Host.Axis ("Vertical", 1);
		Host.Axis ("Horizontal", -0.5f);
		Run (0.02f);
		// Vertical 1 gives the motor axle 200 and Horizontal -0.5 gives the steering axle -15,
		// while maxMotorTorque is 100 and maxSteeringAngle 30.
		Assert.Equal (200, rear.rightWheel.motorTorque);
		Assert.Equal (0, rear.leftWheel.steerAngle);
		Assert.Equal (-15, front.rightWheel.steerAngle);
		Assert.Equal (0, front.leftWheel.motorTorque);
		// backing up: the car has moved against its facing
		Host.Axis ("Vertical", -1);
		player.transform.position = new Vector3 (0, 0, -1);
		Run (0.04f);
		Assert.Equal (-80, rear.leftWheel.motorTorque);
	}

	[Fact]
	public void SpaceFiresTwoBulletsEveryHalfSecondAndNoneFlipped () {
		var player = Level ();
		Host.Press (KeyCode.Space);
		Run (0.4f);
		Assert.Equal (2, Count ("PlayerBullet(Clone)"));
		Run (0.2f);
		// Holding Space for 20 frames gives one pair and for 30 frames two, one pair per half
		// second.
		Assert.Equal (4, Count ("PlayerBullet(Clone)"));
		var bullet = Find ("PlayerBullet(Clone)");
		Host.Hit (bullet, Find ("Terrain"));
		Run (0.02f);
		// A destroyed object converts to false through Object's bool operator.
		Assert.False (bullet);
		player.flipped = true;
		// This expects every bullet already fired to be gone after 2.1 s, with no new bullet while
		// flipped.
		Run (2.1f);
		Assert.Equal (0, Count ("PlayerBullet(Clone)"));
	}

	[Fact]
	public void BulletsAndMinesTakeOneHealthAndGoAndTheSawOneEveryHalfSecond () {
		var player = Level ();
		Run (0.4f);
		GameObject bullet = Find ("TurretBullet(Clone)"), mine = Find ("Mine"), homingMine = Find ("HomingMine");
		Host.Hit (bullet, player.gameObject);
		Host.Hit (player.gameObject, mine);
		Host.Hit (player.gameObject, homingMine);
		Run (0.02f);
		// The bullet and the two mines each take one health, so 30 becomes 27; only the two mines
		// leave an Explosion clone.
		Assert.Equal (27, player.health);
		Assert.False (bullet || mine || homingMine);
		Assert.Equal (2, Count ("Explosion(Clone)"));
		Host.Touch (player.gameObject, Find ("Saw"));
		// The saw takes one health after the first 0.5 s of contact and another 0.1 s later.
		Run (0.5f);
		Assert.Equal (26, player.health);
		Run (0.1f);
		Assert.Equal (25, player.health);
	}

	[Fact]
	public void TerrainContactShowsTheFlipHintAndSpacePushesTheCar () {
		var player = Level ();
		Host.Touch (player.gameObject, Find ("Terrain"));
		Run (0.02f);
		Assert.Equal ("Press \"Space\" to Flip", UI.playerText.text);
		Host.Press (KeyCode.Space);
		Run (0.02f);
		Assert.True (player.rb.velocity.magnitude > 0);
		// While the car touches the terrain, Space pushes it and fires nothing; once it leaves,
		// the same held key fires a pair.
		Assert.Equal (0, Count ("PlayerBullet(Clone)"));
		Host.Leave (player.gameObject, Find ("Terrain"));
		Run (0.02f);
		Assert.Equal ("", UI.playerText.text);
		Assert.Equal (2, Count ("PlayerBullet(Clone)"));
	}

	[Fact]
	public void AtNoHealthThePlayerGoesAndTheCameraCirclesTheSpot () {
		var player = Level ();
		var camera = Find ("Camera").transform;
		var stderr = System.Console.Error;
		var errors = new System.IO.StringWriter ();
		// Host.Send logs a script's exception to the error stream instead of throwing it, so an
		// empty capture shows that no script threw while the player died.
		System.Console.SetError (errors);
		player.health = 0;
		Run (0.04f);
		System.Console.SetError (stderr);
		Assert.Equal ("", errors.ToString ());
		Assert.False (player);
		Assert.True (UI.loseMenu.activeSelf);
		Assert.Null (camera.parent);
		Vector3 before = camera.position;
		Run (0.2f);
		Assert.NotEqual (before, camera.position);
		// Turning about a point keeps the distance to it, and the player died at the origin, so
		// the camera's distance from the origin holds to two places.
		Assert.Equal (before.magnitude, camera.position.magnitude, 2);
	}

	[Fact]
	public void TurretsFireOnTargetInRangeAndInSightAndFallToPlayerBullets () {
		var player = Level ();
		TurretBehaviour near = Get<TurretBehaviour> ("Turret1"), walled = Get<TurretBehaviour> ("Turret2"), far = Get<TurretBehaviour> ("Turret6");
		foreach (var t in new [] { walled, far })
			t.turretRotator.transform.rotation = Quaternion.LookRotation (player.transform.position - t.transform.position);
		Run (0.1f);
		Assert.False (near.gun.isPlaying);
		Run (0.4f);
		Assert.True (near.gun.isPlaying);
		Run (1);
		Assert.Equal (2, Count ("TurretBullet(Clone)"));
		Assert.False (walled.gun.isPlaying || far.gun.isPlaying);
		Find ("Wall").layer = 0;
		Run (0.02f);
		Assert.True (walled.gun.isPlaying);

		Host.Press (KeyCode.Space);
		Run (0.02f);
		Host.Hit (Find ("PlayerBullet(Clone)"), near.gameObject);
		// Two fixed steps in one frame.
		Host.Frame (2);
		Assert.False (near);
		// One turret down leaves 9 of 10.
		Assert.Equal (9, UI.towersLeft);
	}

	[Fact]
	public void DoorGoesASecondAfterItsLastTurret () {
		Level ();
		var door = Find ("Door");
		Get<TurretBehaviour> ("Turret9").health = 0;
		Run (1.5f);
		Get<TurretBehaviour> ("Turret10").health = 0;
		Run (1);
		Assert.True (door);
		// The door is still there 1 s after Turret10 falls and is gone within three more frames.
		Run (0.06f);
		Assert.False (door);
	}

	[Fact]
	public void SawMovesAlongXWhenTurnedAndAlongZWhenNot () {
		Level ();
		var saw = Find ("Saw").transform;
		Vector3 start = saw.position;
		Run (0.2f);
		Assert.NotEqual (start.x, saw.position.x);
		Assert.Equal (start.z, saw.position.z);
		saw.rotation = Quaternion.identity;
		start = saw.position;
		Run (0.2f);
		Assert.Equal (start.x, saw.position.x);
		Assert.NotEqual (start.z, saw.position.z);
	}

	[Fact]
	public void HomingMineChasesWithin70AndGoesHomeOtherwise () {
		var player = Level ();
		var mine = Find ("HomingMine").transform;
		Vector3 home = mine.GetComponent<hMineBehaviour> ().startPos;
		Run (1);
		// In these 50 frames the mine closes 4.59 units on the player, checked to three decimal
		// places.
		Assert.Equal (Vector3.Distance (home, player.transform.position) - 4.59f, Vector3.Distance (mine.position, player.transform.position), 3);
		player.transform.position = new Vector3 (100, 0, 100);
		Vector3 chased = mine.position;
		Run (0.2f);
		// Going home, it covers 0.9 units in 10 frames, 0.09 a frame.
		Assert.Equal (Vector3.Distance (chased, home) - 0.9f, Vector3.Distance (mine.position, home), 3);
	}
}
