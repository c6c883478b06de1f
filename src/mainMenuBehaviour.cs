/*
 * Starts the main menu camera animation and resets the time scale when the main menu scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mainMenuBehaviour : MonoBehaviour {

	public Animator anim;

	private void Start() {
		if (SceneManager.GetActiveScene().name == "MainMenu") 
		{
			// Undoes a pause left over from a game scene, which would otherwise freeze the
			// animation.
			Time.timeScale = 1;
			// Plays the animation from its start on layer 0.
			anim.Play("cameraAnim", 0, 0.0f);
		}	
	}

	private void Update() {
	
	}
}
