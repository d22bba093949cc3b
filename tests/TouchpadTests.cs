/*
 * Feeds mouse presses through a helper that records what InputManager reports. It checks that
 * quick presses become a tap, then a double tap, that 80-unit moves become swipes in each
 * direction, and that a one-second press becomes a hold.
 */
using UnityEngine;
using Xunit;

public class TouchpadTests {
	// Mouse button 0 pressed at one point and released at another after that many seconds; what InputManager then reports.
	static string Touch(Vector3 from, Vector3 to, float seconds) {
		string seen = "";
		Input.mousePosition = from;
		Input.SetMouseButton(true);
		// The loop runs 60 steps for each second the button is held. touchDown is checked only on
		// the first step, while hold is checked on every step.
		for (int i = 0; i < seconds * 60f; i++) {
			Engine.Step();
			if (i == 0 && InputManager.touchDown) seen += "touch ";
			if (InputManager.hold) seen += "hold ";
		}
		Input.mousePosition = to;
		Input.SetMouseButton(false);
		// The release frame is the one step where the tap, swipe and done flags are read.
		Engine.Step();
		if (InputManager.tap) seen += "tap ";
		if (InputManager.doubleTap) seen += "double ";
		if (InputManager.swipeLeft) seen += "left ";
		if (InputManager.swipeRight) seen += "right ";
		if (InputManager.swipeUp) seen += "up ";
		if (InputManager.swipeDown) seen += "down ";
		if (InputManager.touchDone) seen += "done";
		return seen;
	}

	[Fact]
	public void MouseTouchesBecomeTapsSwipesAndHolds() {
		Engine.Load("Touchpad", () => {
			new GameObject("Input").AddComponent<InputManager>();
			new GameObject("InputClear").AddComponent<InputClear>();
		});
		Vector3 at = new Vector3(300f, 200f, 0f);
		Assert.Equal("touch tap done", Touch(at, at, 0.05f));
		// A second quick tap right after the first one reads as a double tap instead of a tap.
		Assert.Equal("touch double done", Touch(at, at, 0.05f));
		// Half a second of idle frames lets the double-tap window expire, so the next tap is
		// single again.
		Engine.Run(0.5f);
		Assert.Equal("touch tap done", Touch(at, at, 0.05f));
		Engine.Run(0.5f);
		// Each release 80 units away reads as a swipe in that direction.
		Assert.Equal("touch left done", Touch(at, at + Vector3.left * 80f, 0.1f));
		Assert.Equal("touch right done", Touch(at, at + Vector3.right * 80f, 0.1f));
		Assert.Equal("touch up done", Touch(at, at + Vector3.up * 80f, 0.1f));
		Assert.Equal("touch down done", Touch(at, at + Vector3.down * 80f, 0.1f));
		Assert.Equal("touch hold done", Touch(at, at, 1f));
		Assert.Empty(Engine.errors);
	}
}
