using UnityEngine;
using DG.Tweening;

/// <summary>
/// Flies the boss down from startPoint to landingPoint in landingTime seconds; once it has landed
/// the suicide timer runs.
/// </summary>
public class BossPath : MonoBehaviour {

	public Transform startPoint;
	public Transform landingPoint;
	public float landingTime = 10f;

	private Tweener _tween;

	public void StartLanding(Transform boss)
	{
		// A landing already under way is dropped, so the flight starts over from the start point.
		if(_tween != null) {
			_tween.Kill();
		}
		boss.position = startPoint.position;
		_tween = DOTween.To(() => boss.position, x => boss.position = x, landingPoint.position, landingTime);
		_tween.OnComplete(Landed);
	}

	private void Landed()
	{
		_tween = null;
		GameManager.StartSuicideTimer();
	}
}
