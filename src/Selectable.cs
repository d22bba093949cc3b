/*
 * Highlights an object while selected. The color of the first child MeshRenderer tweens to black
 * and back without end, and Unselect restores the color captured in Awake.
 */
using UnityEngine;
using Holoville.HOTween;

public class Selectable : MonoBehaviour
{
	private MeshRenderer _itemMesh;
	private Color _startColor;
	private Color _endColor;
	private Tweener _tween;
	void Awake()
	{
		_itemMesh = gameObject.GetComponentInChildren<MeshRenderer>();
		_startColor = _itemMesh.material.color;
		_endColor = Color.black;
	}

	public void Select()
	{
		SetHighlight(true);
	}
	
	public void Unselect()
	{
		SetHighlight(false);
	}

	private void SetHighlight(bool on)
	{
		// Killing the old tween first keeps two tweens off one material and keeps Unselect's
		// restored color from being overwritten.
		if (_tween != null)
		{
				_tween.Kill();
		}
		
		if (on)
		{
			// Loops(-1, Yoyo) repeats forever, reversing each cycle over 0.33 seconds.
			_tween = HOTween.To(_itemMesh.GetComponent<Renderer>().material,0.33f,new TweenParms().Prop("color",_endColor).Loops(-1,LoopType.Yoyo));
		}
		else
		{
			_itemMesh.GetComponent<Renderer>().material.color = _startColor;
		}
	}
}
