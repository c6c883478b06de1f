/*
 * Drives the player's car, fires its two guns, takes damage and handles death. FixedUpdate turns
 * input into steering and motor torque on each axle. Update checks movement direction, shooting
 * and death. LateUpdate records the position and facing that the next frame's movement check
 * compares against. Collisions and triggers lower health, flag a flipped car and update the
 * on-screen hint. At zero health the car detaches the camera for the death orbit and shows the
 * lose menu.
 */
using System; 
using System.Collections.Generic; 
using UnityEngine; 

/// <summary>
/// Inspector-editable settings for one axle: its two wheel colliders and whether it drives and
/// steers.
/// </summary>
[Serializable]
public class AxleInfo { 
	public WheelCollider leftWheel; 
	public WheelCollider rightWheel; 
	public bool motor; 
	public bool steering; 
} 

public class PlayerBehaviour : MonoBehaviour {

	//variables
	public GameObject car;
	public GameObject bullet;
	public GameObject gun1;
	public GameObject gun2;
	public GameObject UI;
	public GameObject deathParticle;
	public GameObject deathSound;
	public AudioSource hitSource;
	public Rigidbody rb;
	public Transform whl1;
	public Transform whl2;
	public Transform whl3;
	public Transform whl4;
	public int speed;
	public AudioClip hit;
	public List<AxleInfo> axleInfos; 
	public float maxMotorTorque; 
	public float maxSteeringAngle; 
	public float motor; 
	private float gunTimer;//timer for firing
	private float dmgTimer;
	public int health;
	private bool moveForward;
	private bool moveBack;
	public bool flipped;
	private Vector3 move;
	private Vector3 newPos;
	private Vector3 prevPos;
	private Vector3 fwd;

	/// <summary>
	/// Returns early when the collider has no child wheel mesh.
	/// </summary>
	public void wheelPosition (WheelCollider collider) { 

		//stop moving the wheel if the mesh instance doesn't exist
		if(collider.transform.childCount == 0) return;

		//get position + rotation
		Vector3 position;
		Quaternion rotation;
		collider.GetWorldPose(out position, out rotation);
	} 

	void Start () {
		// Starting health is 30, the same maximum the UI health bar uses.
		health = 30;
		//timers
		gunTimer = 0.5f;
		// Starts above 0.5 so the first saw contact deals damage at once.
		dmgTimer = 1.0f;

		//player speed
		speed = 1;

	}

	private void FixedUpdate() { 

		motor = maxMotorTorque * speed * Input.GetAxis("Vertical");

		//move backwards a little slower 
		if(!moveBack) {
			// Forward torque is doubled and scaled by speed. With maxMotorTorque 100, speed 1 and
			// full input, forward gives 200 and reverse gives 80.
			motor = maxMotorTorque * speed * 2  * Input.GetAxis("Vertical");
		}
		else {
		motor = maxMotorTorque * .8f * Input.GetAxis("Vertical");
		}
		float steering = maxSteeringAngle * Input.GetAxis("Horizontal");
		float turning = Mathf.Clamp(Input.GetAxis("Horizontal"), -1, 1); 
		//additional wheel rotation if the cart is moving
		whl2.transform.rotation = transform.rotation * Quaternion.Euler(0,maxSteeringAngle * turning,90) ; 
		whl2.Rotate(0,2*rb.velocity.magnitude*-100, 0);

		whl1.transform.rotation = transform.rotation * Quaternion.Euler(0,maxSteeringAngle * turning,90) ; 
		whl1.Rotate(0,2*rb.velocity.magnitude*-100, 0);

		// The rear wheels spin by frame time, unlike the front wheels above.
		whl3.Rotate(0,2*rb.velocity.magnitude*-40*Time.deltaTime, 0);
		whl4.Rotate(0,2*rb.velocity.magnitude*-40*Time.deltaTime, 0);

		//foreach axel, set the steer and motor angles accordingly
		foreach (AxleInfo axleInfo in axleInfos) { 

			if (axleInfo.steering) {
				axleInfo.leftWheel.steerAngle = steering; 
				axleInfo.rightWheel.steerAngle = steering;

			} 
			if (axleInfo.motor){

				axleInfo.leftWheel.motorTorque = motor; 
				axleInfo.rightWheel.motorTorque = motor; 
			} 
			wheelPosition(axleInfo.leftWheel);

		} 
	}

	private void Update() {
		movement();
		shooting();
		killMe();
		// Counts up only from 0 to just past 0.5, so after a saw hit resets it, it stops once
		// damage is allowed again.
		if(dmgTimer >= 0 && dmgTimer <= 0.5f) {
			dmgTimer += Time.deltaTime;
		}
	}

	//checks the move direction
	private void LateUpdate() {
		// Stored after all Update calls so the next frame's movement check compares against this
		// frame's position and facing.
		prevPos = transform.position;
		fwd = transform.forward;
	}

	private void movement() {
		newPos = transform.position;
		move = newPos - prevPos;
		// A negative dot product means the car moved against its facing, so it is reversing. No
		// movement counts as forward.
		if (Vector3.Dot(fwd, move) < 0){
			moveForward = false;
			moveBack = true;
		}
		else {
			moveForward = true;
			moveBack = false;
		}
	}

	//shooting thing
	private void shooting() {
		//press space, shot a bullet
		if (Input.GetKey (KeyCode.Space) && gunTimer >= 0.5f && !flipped) {
			//instantiate bullets
			GameObject clone = Instantiate (bullet, gun1.transform.position, gun1.transform.rotation);
			GameObject clone2 = Instantiate (bullet, gun2.transform.position, gun2.transform.rotation);
			gun1.GetComponent<AudioSource>().Play();
			gun2.GetComponent<AudioSource>().Play();
		
			Rigidbody rb = clone.GetComponent<Rigidbody> ();
			Rigidbody rb2 = clone2.GetComponent<Rigidbody> ();
		
			rb.AddRelativeForce (Vector3.forward * 300);
			rb2.AddRelativeForce (Vector3.forward * 300);
			
			// With a 0.5 second cooldown, both guns fire at most twice a second. The timer keeps
			// counting while the car cannot fire.
			gunTimer = 0;
			// Bullets last at most two seconds unless terrain removes them first.
			Destroy (clone, 2);
			Destroy (clone2, 2);
		} else {
			gunTimer += Time.deltaTime;
		}
	}

	//collisions
	private void OnCollisionEnter(Collision c) {
		//if hit by a turret bullet, lose HP
		if(c.gameObject.tag == "turretBullet") {
			health -= 1;
			Destroy(c.gameObject);
			hitSource.clip = hit;
			hitSource.Play();
		}

		if(c.gameObject.tag == "hMine") {
			health -= 1;
			// The homing mine only spawns its particle, so the mine itself is destroyed here.
			c.gameObject.GetComponent<hMineBehaviour>().death();
			// The impulse pushes the car away from the mine's position.
			rb.AddExplosionForce(10000, c.transform.position, 10000, 500, ForceMode.Impulse);
			Destroy(c.gameObject);
			hitSource.clip = hit;
			hitSource.Play();

		}

		if(c.gameObject.tag == "mine") {
			health -= 1;
			rb.AddExplosionForce(10000, c.transform.position, 10000, 500, ForceMode.Impulse);
			c.gameObject.GetComponent<MineBehaviour>().death();
			Destroy(c.gameObject);
			hitSource.clip = hit;
			hitSource.Play();
		}
	}
		
	private void OnTriggerStay(Collider c) {
		//if hit by a saw, lose hp
		if(c.gameObject.tag == "saw" && dmgTimer >= 0.5f) {
			health -= 1;
			dmgTimer = 0;
		}
		if(c.gameObject.tag == "terrain") {
			// Touching terrain with this trigger marks the car as flipped, which blocks shooting
			// until the trigger exits.
			flipped = true;
			if (Input.GetKeyDown (KeyCode.Space)) {
				// The explosion point is offset from the car's center, which tips the car as it
				// lifts it.
				rb.AddExplosionForce (5000, transform.position + new Vector3(0.3f, 0.2f, 0), 3000, 500, ForceMode.Impulse);
			}
			UI.GetComponent<UIBehaviour>().playerText.text = "Press \"Space\" to Flip";
			// Plays only when the sound is not already playing, so staying in the trigger does not
			// restart it each step.
			if (!hitSource.isPlaying) {
				hitSource.clip = hit;
				hitSource.Play();
			}
		}
	}

	private void OnTriggerExit(Collider c) {
		if(c.gameObject.tag == "terrain") {
			flipped = false;
		}
		// The hint text is cleared when any trigger exits, not only terrain.
		UI.GetComponent<UIBehaviour>().playerText.text = string.Empty;
	}

	//lose conditions
	private void killMe() {
		//if dead, send you to death menu
		if (health <= 0) {
			// Detaching the camera starts DeathCamera's orbit around the stored position.
			GameObject.Find("Camera").transform.parent = null;
			GameObject.Find("Camera").GetComponent<DeathCamera>().playerLoc = gameObject.transform.position;
			Instantiate (deathParticle, transform.position, Quaternion.Euler(-90, 90, 90));
			UI.GetComponent<UIBehaviour>().loseMenu.SetActive(true);
			GameObject clone = Instantiate(deathSound, transform.position, transform.rotation);
			Destroy(clone, 2);
			Destroy (this.gameObject);

		} 
	}



}
