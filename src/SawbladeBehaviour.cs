using UnityEngine;

public class SawbladeBehaviour : MonoBehaviour {

	Vector3 pos;
	public float dist;
	public float speed;

	// Use this for initialization
	void Start () {
		pos = gameObject.transform.position;
	}

	void FixedUpdate() {
		Quaternion rot = transform.rotation;
		//if horizontal
		if (rot.y > 0) {
			// The offset oscillates with Time.time. A positive y rotation component moves the saw
			// along x, and a zero component moves it along z.
			pos.x += Mathf.Sin (dist * speed * Time.time);
		}
		transform.position = pos;
		//if up and down
		if (transform.rotation.y == 0) {
			pos.z += Mathf.Sin (dist * speed * Time.time);
			transform.position = pos;
		}

	}
}
