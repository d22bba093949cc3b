using UnityEngine;
using System;

/// <summary>
/// The cockpit text console: title, body and tap prompt. Static members reach the instance through
/// _singleton, so its object must be active when the scene loads.
/// </summary>
public class DataConsole : MonoBehaviour
{
	public TextMesh titleText;
	public TextMesh bodyText;
	public TextMesh tapText;

	private static DataConsole _singleton;
	private static Action _callback;

	private void Awake()
	{
		_singleton = this;
		_callback = null;
	}

	public static void Show(string title, string body, string tap, Action callback = null)
	{
		_singleton.gameObject.SetActive(true);
		SetContent(title, body, tap, callback);
	}

	public static void SetContent(string title, string body, string tap, Action callback = null)
	{
		_singleton.titleText.text = title;
		_singleton.bodyText.text = body;
		_singleton.tapText.text = tap;
		_callback = callback;
	}

	public static void Hide()
	{
		_callback = null;
		_singleton.gameObject.SetActive(false);
	}

	/// <summary>
	/// A shown console runs its callback once, cleared first so the callback may set a new one;
	/// without a callback the tap hides it.
	/// </summary>
	public static void TapInput()
	{
		if (!_singleton.gameObject.activeSelf)
			return;

		if (_callback != null)
		{
			Action callback = _callback;
			_callback = null;
			callback();
		}
		else
		{
			Hide();
		}
	}
}
