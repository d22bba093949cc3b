using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// A full-view colour overlay (fader, a renderer around the eyes) tweened with DOTween. Static
/// members reach the instance through _singleton. Tweens are not killed, so every callback runs.
/// </summary>
public class FadeManager : MonoBehaviour
{
	public Renderer fader;
	public float shutterTime = 0.5f;
	public float damageFadeTime = 0.5f;

	private static FadeManager _singleton;

	private void Awake()
	{
		_singleton = this;
		fader.material.color = Color.clear;
	}

	/// <summary>
	/// Closes to black, runs the callback behind the closed shutters, then opens.
	/// </summary>
	public static void StartShutters(Action callback)
	{
		StartFade(Color.black, _singleton.shutterTime, () =>
		{
			if (callback != null)
				callback();
			FadeToClear(_singleton.shutterTime, null);
		});
	}

	public static void DamageFade(Color color)
	{
		_singleton.fader.material.color = color;
		FadeToClear(_singleton.damageFadeTime, null);
	}

	public static void StartFade(Color color, float time, Action callback)
	{
		Renderer fader = _singleton.fader;
		DOTween.To(() => fader.material.color, x => fader.material.color = x, color, time).OnComplete(() =>
		{
			if (callback != null)
				callback();
		});
	}

	/// <summary>
	/// Fades the overlay's alpha to 0, keeping its colour.
	/// </summary>
	public static void FadeToClear(float time, Action callback)
	{
		Color clear = _singleton.fader.material.color;
		clear.a = 0f;
		StartFade(clear, time, callback);
	}
}
