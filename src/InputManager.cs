/*
 * Gathers gesture input into static flags that other code polls, such as GameManager reading tap.
 * With a CardboardMain object present it copies the Cardboard tap each frame; otherwise it
 * subscribes to the touchpad's events, which set flags as gestures arrive. The flags stay set
 * until InputClear calls ResetInput in LateUpdate, so every script sees the same gesture for the
 * rest of the frame. A tap is also forwarded to VRInputModule.tap so UI submits follow the same
 * gesture.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	private static bool _tap = false;
	private static bool _hold = false;
	private static bool _doubleTap = false;
	private static bool _swipeUp = false;
	private static bool _swipeLeft = false;
	private static bool _swipeRight = false;
	private static bool _swipeDown = false;
	private static bool _back = false;
	private static bool _touchDone = false;
	private static bool _touchDown = false;

	/// <summary>
	/// Extra polling hook, called once per Update unless the back menu is up.
	/// </summary>
	public static System.Action updateInputAction;
	public static bool tap {
		get {
			return _tap;
		}
	}

	public static bool doubleTap {
		get {
			return _doubleTap;
		}
	}

	public static bool swipeLeft {
		get {
			return _swipeLeft;
		}
	}

	public static bool swipeRight {
		get {
			return _swipeRight;
		}
	}
	public static bool swipeUp {
		get {
			return _swipeUp;
		}
	}
	public static bool swipeDown {
		get {
			return _swipeDown;
		}
	}
	public static bool hold {
		get {
			return _hold;
		}
	}
	public static bool back {
		get {
			return _back;
		}
	}
	public static bool touchDone {
		get {
			return _touchDone;
		}
	}
	public static bool touchDown {
		get {
			return _touchDown;
		}
	}


	public static void ResetInput() {
		_tap = false;
		_hold = false;
		_doubleTap = false;
		_swipeUp = false;
		_swipeDown = false;
		_swipeLeft = false;
		_swipeRight = false;
		_back = false;
		_touchDone = false;
		_touchDown = false;
	}
	private float _holdTimestamp;

	private bool _cardboard = false;

	private void Awake() {
		GameObject cm = GameObject.Find("CardboardMain");
		if (cm != null) {
			_cardboard = true;
		}
		// The touchpad object is created only for non-Cardboard setups, in Awake, so it exists
		// before Start subscribes to it.
		if (!_cardboard) OVRTouchpad_TALRAREX.Create();
	}

	public void Start() {

		if (_cardboard) {
			CardboardInputManager.ResetInput();
		} else {
			OVRStart();
		}
	}

	private void OVRStart() {
		OVRTouchpad_TALRAREX.TouchHandler += TouchEventCallback;
		// attach our TouchEventCallback to the delegate
	}

	/// <summary>
	/// Unsubscribes so the static event holds no handler of a destroyed component.
	/// </summary>
	void OnDestroy() {
		OVRTouchpad_TALRAREX.TouchHandler -= TouchEventCallback;
	}

	private void Update() {
		// Cardboard tap is copied every frame, both set and cleared, rather than latched like the
		// touchpad events.
		if (_cardboard) {
			if (CardboardInputManager.tap) {
				_tap = true;
				VRInputModule.tap = true;
			} else {
				_tap = false;
				VRInputModule.tap = false;
			}
		}
		// While the back menu is shown, every flag is cleared and the extra hook is skipped, so
		// gestures never reach the game behind the menu.
		if (BackButtonCanvas.menuIsUp) {
			ResetInput();
			return;
		}

		if (updateInputAction != null) updateInputAction.Invoke();
	}

	private void DebugInput () {
		if (Input.GetButtonUp("LeftDir")) {
			_swipeLeft = true;
		}
		
		if (Input.GetButtonUp("RightDir")) {
			_swipeRight = true;
		}
		
		if (Input.GetButtonUp("Up")) {
			_swipeUp = true;
		}
		if (Input.GetButtonUp("Down")) {
			_swipeDown = true;
		}
		
		
	}
	/// <summary>
	/// The args are cast to TouchArgs; each touchpad gesture sets exactly one flag.
	/// </summary>
	void TouchEventCallback(object sender, System.EventArgs args)
	{
		OVRTouchpad_TALRAREX.TouchArgs touchArgs = (OVRTouchpad_TALRAREX.TouchArgs)args;
		
		switch (touchArgs.TouchType) {
		case OVRTouchpad_TALRAREX.TouchEvent.SingleTap:
			_tap = true;
			VRInputModule.tap = true;
			break;
		case OVRTouchpad_TALRAREX.TouchEvent.DoubleTap:
			_doubleTap = true;
			break;
		case OVRTouchpad_TALRAREX.TouchEvent.Left:
			_swipeLeft = true;
			break;
		case OVRTouchpad_TALRAREX.TouchEvent.Right:
			_swipeRight = true;
			break;
		case OVRTouchpad_TALRAREX.TouchEvent.Up:
			_swipeUp = true;
			break;
		case OVRTouchpad_TALRAREX.TouchEvent.Down:
			_swipeDown = true;
			break;
		case OVRTouchpad_TALRAREX.TouchEvent.Hold:
			_hold = true;
				break;
		case OVRTouchpad_TALRAREX.TouchEvent.TouchDone:
			_touchDone = true;
			break;
		case OVRTouchpad_TALRAREX.TouchEvent.TouchDown:
			_touchDown = true;
			break;
		}
	}
}
