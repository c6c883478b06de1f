/*
 * Runs the level's countdown and pause toggle, and starts game music when the scene is not the
 * main menu. The countdown starts at minute 4 and second 60. It takes one second off each time the
 * one-second timer runs out. At zero it shows the lose menu.
 */
using UnityEngine;

public class GameBehaviour : MonoBehaviour {

	public GameObject UI;
	private bool pause;
	public int towerCount;
	public bool mainMenu;
	public float timer;
	public int second;
	public int minute;
	private GameObject audioM;

	void Awake() {
		if (!mainMenu) {
			
			// Resets the time scale so a level never starts frozen if a pause was left active.
			Time.timeScale = 1;
			audioM = GameObject.Find ("AudioManager");
			audioM.GetComponent<AudioManager> ().playMusic ();
		}
}

	// Use this for initialization
	void Start () {
		timer = 1;
		//5 minutes
		second = 60;
		minute = 4;

	}

	// Update is called once per frame
	void Update () {
		if (!mainMenu) {
			timerBehaviour ();
			if (Input.GetKeyUp (KeyCode.Escape)) {
				if (!pause) {
					// Freezing the time scale also freezes the countdown, because the countdown
					// uses Time.deltaTime.
					Time.timeScale = 0;
					UI.GetComponent<UIBehaviour> ().pauseMenu.SetActive (true);
					pause = true;
				} else {
					Time.timeScale = 1;
					UI.GetComponent<UIBehaviour> ().pauseMenu.SetActive (false);
					pause = false;
				}
			}
		}
	}

	private void timerBehaviour() {
		if (timer > 0) {
			timer -= Time.deltaTime;
		} 
		if (timer <= 0) {
			second -= 1;
			timer = 1;
		}

		// Second 0 with minute 3 becomes second 60 with minute 2, so the minute changes when
		// seconds reach zero.
		if (second == 0 && minute > 0) {
			second = 60;
			minute -= 1;
		}

		// Minute 0 and second 0 shows the lose menu on every frame from then on.
		if (minute == 0 && second == 0) {
			//lose condition
			UI.GetComponent<UIBehaviour> ().loseMenu.SetActive (true);
		}
	}
}
