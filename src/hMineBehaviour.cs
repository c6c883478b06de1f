/*
 * A homing mine that moves toward the player while the player is within 70 units of its starting
 * point, and moves back home otherwise. Distance is measured from the start position, so the mine
 * stops chasing when the player leaves that area. It moves 0.09 units per frame, not scaled by
 * frame time.
 */
using UnityEngine;

public class hMineBehaviour : MonoBehaviour {

	public Vector3 startPos;

	public Vector3 playerPos;

	public GameObject deathParticle;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		GameObject player = GameObject.Find("Player");
		// no player: stay put
		if (!player) return;
		playerPos = player.transform.position;
		float dist = Vector3.Distance(startPos, playerPos);
		if (dist < 70) {
			transform.position =  Vector3.MoveTowards (transform.position, playerPos, 0.09f);
		} else if (dist >= 70) {
			transform.position =  Vector3.MoveTowards (transform.position, startPos, 0.09f);
		}
	}

	/// <summary>
	/// Spawns only the particle effect; the caller destroys the mine.
	/// </summary>
	public void death() {
		Instantiate(deathParticle, transform.position, transform.rotation);
	}
}
