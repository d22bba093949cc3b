/*
 * Toggles a pause menu panel whenever the Cardboard back button fires. Show places the canvas in
 * front of the camera facing the left eye, pauses the game and hides the cockpit and displays, and
 * Hide reverses each of those steps. All state is static and is wired up by the single instance's
 * Awake, so Show and Hide need that Awake to have run first.
 */
using UnityEngine;

public class BackButtonCanvas : MonoBehaviour
{
	static BackButtonCanvas _singleton = null;
	static bool _hidden;
	static bool _homeButtonPressed = false;
	static float _homeButtonDownTime = 0f;
	static int _taps = 0;

	GameObject _cockpit;
	GameObject _displays;

	public float distanceFromViewer = 3f;
	public float doubleTapTime = 0.25f;
	float _shortPressTime = 0.5f;

	static GameObject _panel = null;

	void Awake() {
		_hidden = true;
		_singleton = this;
		// The panel is looked up by the child name "Panel", so renaming that child breaks Show and
		// Hide.
		_panel = transform.Find("Panel").gameObject;
		_cockpit = GameObject.Find("Cockpit");
		_displays = GameObject.Find("Displays");
		Cardboard.SDK.OnBackButton += OnBackButtonPressed;
	}

	public static void Hide() {
		_hidden = true;
		_panel.SetActive(false);
		TalrarexCrosshair3D.SetCloseMode(false);
		_homeButtonPressed = false;
		GameManager.Pause(false);
		_singleton._cockpit.SetActive(true);
		_singleton._displays.SetActive(true);
		AnalyticsManager.LogEvent("BackButtonCanvas", "Hide", "Hide", 0);
	}
	
	public static void Show() {
		_hidden = false;
		_panel.SetActive(true);
		TalrarexCrosshair3D.SetCloseMode(true);
		_homeButtonPressed = false;
		// The canvas is moved on every Show, so the menu appears wherever the viewer is looking at
		// that moment.
		_singleton.transform.position = CardboardCameraBody.GetPointInFrontOfCamera(_singleton.distanceFromViewer);
		_singleton.transform.LookAt(CardboardCameraBody.leftEyePos);
		GameManager.Pause(true);
		_singleton._cockpit.SetActive(false);
		_singleton._displays.SetActive(false);
		AnalyticsManager.LogEvent("BackButtonCanvas", "Show", "Show", 0);
	}

	void OnBackButtonPressed() {
		if(_hidden) {
			Show ();
		}
		else {
			Hide ();
		}
		AnalyticsManager.LogEvent("BackButtonCanvas", "Back", "Clicked", 0);
	}

	public void QuitButtonPressed() {
	    Application.Quit();
		AnalyticsManager.LogEvent("BackButtonCanvas", "Quit", "Clicked", 0);
	}

	/// <summary>
	/// Reads true only between a Show and the next Hide.
	/// </summary>
	public static bool menuIsUp {
		get {
			if(_hidden) {
				return false;
			}
			return true;
		}
	}
}
