using UnityEngine;
using System.Collections.Generic;

public class DoorScript : MonoBehaviour {

	public List<GameObject> Turrets;
	int turretNum;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// Drops destroyed turrets from the list. Once none remain, the door is removed after one
		// second.
		for (int i = Turrets.Count - 1; i >= 0; i--) {
			if (Turrets [i] == null) {
				Turrets.RemoveAt (i);
			}
		}
		if (Turrets.Count == 0) {
			Destroy (gameObject,1);
		}
	}
}
