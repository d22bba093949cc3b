/*
 * Turns the Cardboard trigger into a static tap flag that Update sets for each frame
 * CardboardTriggered is true and clears otherwise; ResetInput clears it early so a tap can be
 * consumed before the next Update.
 */
using UnityEngine;

public class CardboardInputManager : MonoBehaviour
{
	private static CardboardInputManager _singleton;

	private static float _touchTime;
	private static bool _touching;
	private float _breadTimestamp;
	private static bool _tap;

	public float longPress = 2;
	public float coolDown = .5f;
	public int maxBreads = 5;
	private static float shortPress = 0.25f;

	void Awake()
	{
		_singleton = this;
		InitCardboard();
	}

	void Start()
	{
		_breadTimestamp = Time.time;
	}

	void InitCardboard()
	{
		_touching = false;
		_touchTime = 0;
	}

	void Update()
	{
		if (Cardboard.SDK.CardboardTriggered) {
			_tap = true;
			// Backdates _touchTime by a fifth of longPress, 0.4 seconds with the default of 2.
			_touchTime = Time.time - longPress/5;
		}
		else {
			_tap = false;
		}

	}

	public static void ResetInput()
	{
		_tap = false;
	}

	public static bool tap { get { return _tap; } }
}
