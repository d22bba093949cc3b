// Stands in for the Cardboard SDK's Cardboard component: the trigger, VR mode and the back button.
using UnityEngine;

public class Cardboard : MonoBehaviour {
	static Cardboard _sdk;

	public bool VRModeEnabled = true;

	public event System.Action OnBackButton;

	// The frame in which the trigger counts as pulled.
	int _triggerFrame = -1;

	static Cardboard() {
		Engine.SceneReset += () => { _sdk = null; };
	}

	// The scene's instance.
	public static Cardboard SDK {
		get { return _sdk; }
	}

	// True during the one frame after a trigger pull.
	public bool CardboardTriggered {
		get { return _triggerFrame == Time.frameCount; }
	}

	// Called by the player between frames: the trigger is pulled for the next frame.
	public void PullTrigger() {
		_triggerFrame = Time.frameCount + 1;
	}

	void Awake() {
		_sdk = this;
	}

	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape) && OnBackButton != null) {
			OnBackButton();
		}
	}
}
