/*
 * World-space button that runs a stored callback on Click. When hovered, it grows to 1.5 times its
 * starting scale over 0.15 seconds, and it shrinks back when unhovered.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// World space button (3D).
/// </summary>
public class VRButton : MonoBehaviour
{
	public GameObject iconImage;
	public TextMesh textMesh;
	Tweener _tween;
	bool _highlighted = false;
	System.Action onClick;

	Vector3 _startScale, _endScale;
	float _scaleSize = 1.5f;
	void Awake()
	{
		// The scale is captured in Awake, before any tween runs. For example, a scale of (1,1,1)
		// gives an end scale of (1.5,1.5,1.5).
		_startScale = gameObject.transform.localScale;
		_endScale = _startScale;
		_endScale *= _scaleSize;
	}
	void Start()
	{
		Reset();
	}
	
	public void Setup(System.Action callback, bool icon = false)
	{
		if(!icon)
		{
			iconImage.SetActive(false);
			textMesh.gameObject.SetActive(true);
		}
		else
		{
			iconImage.SetActive(true);
			textMesh.gameObject.SetActive(false);
		}
		onClick = callback;
	}
	
	public virtual void Click()
	{
		if(onClick != null)
			onClick();
	}
	
	public void Hover()
	{
		SetHighlight(true);
	}
	
	public void UnHover()
	{
		SetHighlight(false);
	}
	
	public void Reset()
	{
		transform.localScale = _startScale;
		if(_tween != null)
			_tween.Kill();
		_highlighted = false;
	}
	
	public void SetHighlight(bool highlight)
	{
		// A repeated call in the same state returns early, so the running tween is not restarted.
		if(highlight == _highlighted)
			return;
		if(_tween != null)
			_tween.Kill();
		if(highlight)
			_tween = HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", _endScale));
		else
			_tween = HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", _startScale));
		_highlighted = highlight;
	}
	
}
