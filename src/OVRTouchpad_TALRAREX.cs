using UnityEngine;
using System;

/// <summary>
/// The touchpad of builds without Cardboard, read from mouse button 0 and the mouse position: down,
/// hold past holdTime, and on release a swipe along the larger axis past swipeDistance, else a tap
/// (a double tap within doubleTapTime of the last tap).
/// </summary>
public static class OVRTouchpad_TALRAREX {
	public enum TouchEvent {
		SingleTap,
		DoubleTap,
		Left,
		Right,
		Up,
		Down,
		Hold,
		TouchDone,
		TouchDown
	}

	public class TouchArgs : EventArgs {
		public TouchEvent TouchType;
	}

	public static event EventHandler TouchHandler;

	const float holdTime = 0.75f;
	const float swipeDistance = 50f;
	const float doubleTapTime = 0.25f;

	public static void Create() {
		new GameObject("OVRTouchpad").AddComponent<TouchpadReader>();
	}

	static void Raise(TouchEvent touchType) {
		if (TouchHandler != null) TouchHandler(null, new TouchArgs { TouchType = touchType });
	}

	/// <summary>
	/// Reads in LateUpdate: it is made after every scene object, so its events come after
	/// InputClear and InputManager's flags hold for the whole next frame.
	/// </summary>
	class TouchpadReader : MonoBehaviour {
		Vector3 _downPos;
		float _downTime;
		float _lastTapTime = -1f;
		bool _held;

		void LateUpdate() {
			if (Input.GetMouseButtonDown(0)) {
				_downPos = Input.mousePosition;
				_downTime = Time.time;
				_held = false;
				Raise(TouchEvent.TouchDown);
			}

			if (Input.GetMouseButton(0) && !_held && Time.time - _downTime >= holdTime) {
				_held = true;
				Raise(TouchEvent.Hold);
			}

			if (Input.GetMouseButtonUp(0)) {
				Vector3 move = Input.mousePosition - _downPos;
				if (Mathf.Abs(move.x) >= Mathf.Abs(move.y) && Mathf.Abs(move.x) > swipeDistance) {
					Raise(move.x > 0 ? TouchEvent.Right : TouchEvent.Left);
				} else if (Mathf.Abs(move.y) > swipeDistance) {
					Raise(move.y > 0 ? TouchEvent.Up : TouchEvent.Down);
				} else if (!_held) {
					if (Time.time - _lastTapTime <= doubleTapTime) {
						_lastTapTime = -1f;
						Raise(TouchEvent.DoubleTap);
					} else {
						_lastTapTime = Time.time;
						Raise(TouchEvent.SingleTap);
					}
				}
				Raise(TouchEvent.TouchDone);
			}
		}
	}
}
