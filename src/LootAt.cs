using UnityEngine;

public class LootAt : MonoBehaviour {

	// Use this for initialization
	public Transform target;
	public bool ReverseFacing;
	void Start () {
		target = GameObject.FindWithTag("MainCamera").transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (target == null)
			return;

		// ReverseFacing points the forward axis away from the camera, which suits flat sprites and
		// text.
		if (ReverseFacing) {
			transform.rotation = Quaternion.LookRotation(transform.position - target.position);
		} else {
			transform.LookAt(target);
		}
	}
}
