using UnityEngine;

public class TurretBehaviour : MonoBehaviour {

	private GameObject player;

	//the rotator for the turret
	public GameObject turretRotator;
	//transform of the turret gun
	public GameObject turretGun;
	//bullet prefab
	public GameObject bullet;

	public GameObject particle;

	public GameObject deathSound;

	public AudioSource gun;
	//ray cast
	private RaycastHit los;
	private Vector3 turretDir;
	private Vector3 playerPos;
	private Vector3 dir;
	private float targetDist;
	private float gunFacing;
	
	private float timer;
	public int health;
	private bool dead;

	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");
		timer = 1;
	}

	void FixedUpdate() {
		turretRot ();
		shoot ();
		killMe ();
	}
		
		//rotates turret 
		private void turretRot() {
		
			//as long as the turret has a rotator assigned
			if (turretRotator) {
				//if the player exists
				if (player)
				{
					//find the direction the player exists
					dir = player.transform.position - turretRotator.transform.position;
					//rotation towards
					Quaternion rotation = Quaternion.LookRotation(player.transform.position - turretRotator.transform.position);
					// The turret turns at most 0.4 degrees per physics step toward the player.
					turretRotator.transform.rotation = Quaternion.RotateTowards(turretRotator.transform.rotation, rotation, 0.40f);
					// gunFacing is the angle between the aim and the player. It is used to hold
					// fire until the turret is nearly on target.
					gunFacing = Vector3.Angle(dir, turretRotator.transform.forward);
				}
			} 
		}

		//finds the distance and shoots a ray, if distance is less than a number and turret can see player, fire
		private void shoot() {
			//if the player exists
			if(player) {
				targetDist = Vector3.Distance(player.transform.position, transform.position);
				// Only layer 11 is tested, so anything on that layer between the gun and the
				// player blocks the shot.
				int mask = 1 << 11;
				if(targetDist <= 70 && !Physics.Raycast(turretGun.transform.position, dir, targetDist, mask)) {
					// The turret fires once per second of accumulated time when within 4 degrees
					// and 70 units. The timer only advances while the player is in range and
					// unblocked.
					if (timer >= 1 && gunFacing <= 4 && targetDist <= 70) {
						// The bullet spawns 0.2 units above the gun and is aimed along the
						// rotator.
						GameObject clone = Instantiate (bullet, turretGun.transform.position + new Vector3(0f, 0.2f), turretRotator.transform.rotation);
						Rigidbody rb = clone.GetComponent<Rigidbody> ();
						rb.AddRelativeForce (Vector3.forward * 300);				
						gun.Play();
						timer = 0;
						Destroy (clone, 2);
					} else {
						timer += Time.deltaTime;
					}
				}

			}
		}

		//checks collisions
		private void OnCollisionEnter(Collision c) {
			//hit by the player, lose hp 
			if(c.gameObject.tag == "playerBullet") {
				health -= 1;
				Destroy(c.gameObject);
			}
		}

		//if dead, destroy
		private void killMe() {
			// Destroy waits for the frame's end: run once
			if(health <= 0 && !dead) {
				dead = true;
				// Decrements the tower counter that the UI uses for the win condition.
				GameObject.Find("UI").GetComponent<UIBehaviour>().towersLeft -= 1;
				GameObject clone = Instantiate(particle, transform.position + new Vector3(0, 4f, 0), transform.rotation);
				GameObject clone2 = Instantiate(deathSound, transform.position, transform.rotation);
				Destroy(clone2, 3);
				Destroy(clone, 1);
				Destroy (this.gameObject);
			}
		}


}
