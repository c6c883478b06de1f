/*
 * Once the camera has no parent, it drifts and orbits around the player's last position.
 */
using UnityEngine;

public class DeathCamera : MonoBehaviour {

	public Vector3 playerLoc;

	private void Update() {

		if(!transform.parent) {
			transform.Translate(-0.01f * Time.deltaTime, 0, 0);
			// Turns 0.5 degrees around world up on every frame, not scaled by frame time.
			transform.RotateAround(playerLoc, Vector3.up, 0.5f);
		}
	}
}
