/*
 * Removes a bullet as soon as it collides with anything tagged terrain.
 */
using UnityEngine;

public class BulletBehaviour : MonoBehaviour {

	private void OnCollisionEnter (Collision c) {
		if (c.gameObject.tag == "terrain") {
			Destroy (this.gameObject);
		}
	}

}
