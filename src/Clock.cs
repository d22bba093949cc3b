using UnityEngine;
using UnityEngine.UI;

public class Clock : MonoBehaviour
{
	float _startTime = 120.0f;
	float _timeLeft;
	bool _paused;
	public TextMesh textMesh;
	public Text uGUIText;
	System.Action _timerCallback;

	static Clock _singleton;
	/// <summary>
	/// The last Clock to wake becomes the singleton.
	/// </summary>
	void Awake()
	{
		_singleton = this;
		_paused = false;
	}
	public static float timeLeft
	{
		get{ 
			if(_singleton == null)
				return 0.0f;
			// An inactive or absent clock reads 0, not its stored time.
			if(!_singleton.gameObject.activeSelf)
				return 0.0f;
			return _singleton._timeLeft; 
		}
	}

	/// <summary>
	/// Replaces any earlier callback and unpauses.
	/// </summary>
	public void StartClock(float totalTime, System.Action callback = null)
	{
		_timerCallback = callback;

		_paused = false;
		_startTime = totalTime;
		_timeLeft = totalTime;
		SetText(TalrarexUtils.NiceTime(_startTime));
	}

	void Update () 
	{
		if(_paused)
			return;
		_timeLeft -= Time.deltaTime;
		// The callback fires only once: it is cleared and the time clamped to 0 before it runs, so a
		// callback that starts the clock again keeps its new time and callback.
		if(_timeLeft < 0.0f)
		{
			_timeLeft = 0.0f;
			if(_timerCallback != null)
			{
				System.Action callback = _timerCallback;
				_timerCallback = null;		
				callback();
			}
		}
		SetText(TalrarexUtils.NiceTime(_timeLeft));
	}

	public void PauseClock()
	{
		_paused = true;
	}

	public void ResumeClock()
	{
		_paused = false;
	}

	public void SetText(string text)
	{
		if(textMesh != null)
			textMesh.text = text;
		if(uGUIText != null)
			uGUIText.text = text;
	}
}
