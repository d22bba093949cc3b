using UnityEngine;
using System;

/// <summary>
/// The cockpit radar: a mode line, an info line, a lock-on indicator and the build countdown Clock,
/// which sits on its own child object so hiding it leaves the radar up.
/// </summary>
public class CockpitConsoleRadar : MonoBehaviour
{
	public enum RadarModes
	{
		Battle,
		Landing,
		Boss
	}

	public TextMesh modeText;
	public TextMesh infoText;
	public GameObject lockonIndicator;
	public Clock clock;

	private static CockpitConsoleRadar _singleton;

	private void Awake()
	{
		_singleton = this;
	}

	public static void SetMode(RadarModes mode)
	{
		_singleton.modeText.text = mode.ToString().ToUpper();
	}

	public static void BattleRadar()
	{
		_singleton.infoText.text = "";
		_singleton.clock.gameObject.SetActive(false);
	}

	public static void IncomingAlert()
	{
		ShowInfoConsole("INCOMING!", Color.red);
	}

	/// <summary>
	/// Called every frame while the waves are over and enemies remain.
	/// </summary>
	public static void LZClearMode()
	{
		ShowInfoConsole("CLEAR THE LZ!", Color.yellow);
	}

	public static void ShowInfoConsole(string text, Color color)
	{
		_singleton.infoText.text = text;
		_singleton.infoText.color = color;
	}

	/// <summary>
	/// Shows the countdown; the Clock runs the callback once at 0.
	/// </summary>
	public static void StartBuildConsole(float time, Action callback)
	{
		_singleton.clock.gameObject.SetActive(true);
		_singleton.clock.StartClock(time, callback);
	}

	public static void StartLockon()
	{
		_singleton.lockonIndicator.SetActive(true);
	}

	public static void StopLockon()
	{
		_singleton.lockonIndicator.SetActive(false);
	}
}
