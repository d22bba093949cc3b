/*
 * Keeps one analytics tracker, taken from a child object named GAv3, in a static field so any code
 * can log screens and events through static calls; each call does nothing while that field is
 * null.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	private static GoogleAnalyticsV3 _GAv3;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		_GAv3 = transform.Find("GAv3").gameObject.GetComponent<GoogleAnalyticsV3>();
	}

	private void Start()
	{
		if (_GAv3 == null) return;
		_GAv3.StartSession();
	}

	public static void LogScreen(string title)
	{
		if (_GAv3 == null) return;
		_GAv3.LogScreen(title);
		// The screen is logged twice, once by plain title and once as a hit built with the same
		// screen name.
		_GAv3.LogScreen(new AppViewHitBuilder().SetScreenName(title));
	}

	public static void LogEvent(string category, string action, string label, int value = 0)
	{
		if (_GAv3 == null) return;
		_GAv3.LogEvent(new EventHitBuilder().SetEventCategory(category).SetEventAction(action).SetEventLabel(label).SetEventValue(value));
	}
}
