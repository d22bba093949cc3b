/*
 * At start, snaps this object to attachPoint's position and rotation and then parents it there so
 * it follows that point.
 */
using UnityEngine;

public class EyeAttacher : MonoBehaviour {

	public Transform attachPoint;

	void Start() {
		transform.position = attachPoint.transform.position;
		transform.rotation = attachPoint.transform.rotation;
		transform.parent = attachPoint;
	}

}
