/*
 * Handles menu buttons: each one plays a click sound and then loads a scene or quits.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	
	public void loadScene (string name) {
		GetComponent<AudioSource> ().Play ();
		// Setting the flag lets AudioManager start the menu track once the main menu scene is
		// active.
		GameObject.Find ("AudioManager").GetComponent<AudioManager> ().loaded = true;
		Application.LoadLevel (name);
	}
	
	public void quit () {
		GetComponent<AudioSource> ().Play ();
		Application.Quit();
	}
}
