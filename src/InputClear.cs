/*
 * Clears InputManager's per-frame flags in LateUpdate, after every Update has read them.
 */
using UnityEngine;

public class InputClear : MonoBehaviour {

	void LateUpdate() {
		InputManager.ResetInput();
	}
}
