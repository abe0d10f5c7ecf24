using UnityEngine;

/// <summary>
/// Turns its camera toward the target each frame; sitting on the target, it takes the target's
/// rotation.
/// </summary>
public class RotateObjectScript : MonoBehaviour {

	public Transform target;

	void Update () {
		if (target == null) {
			return;
		}
		if (transform.position == target.position) {
			transform.rotation = target.rotation;
		} else {
			transform.LookAt (target);
		}
	}
}
