/*
 * A static mine that spawns a particle effect and removes itself when death is called.
 */
using UnityEngine;

public class MineBehaviour : MonoBehaviour {

	private GameObject player;

	public GameObject deathParticle;
	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");
	}
	

/// <summary>
/// PlayerBehaviour calls this when the player's car touches a mine.
/// </summary>
public void death() {
		Instantiate(deathParticle, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
