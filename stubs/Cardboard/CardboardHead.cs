// Stands in for the Cardboard SDK's CardboardHead component: its transform takes the head pose each frame.
using UnityEngine;

public class CardboardHead : MonoBehaviour {
	// The head's world rotation, set by the player's look and lean.
	public static Quaternion pose = Quaternion.identity;

	static CardboardHead() {
		Engine.SceneReset += () => { pose = Quaternion.identity; };
	}

	void Update() {
		transform.rotation = pose;
	}
}
