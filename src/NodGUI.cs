/*
 * Tracks a sideways head lean as two static flags that are never both true. LateUpdate clears both
 * once HeadGestureDetect stops reporting a side lean.
 */
using UnityEngine;

public class NodGUI : MonoBehaviour {

	static bool _leanLeft = false;
	static bool _leanRight = false;

	public static bool leanLeft{
		get{ return _leanLeft; }
	}
	public static bool leanRight{
		get{ return _leanRight; }
	}

	public void HeadLeanLeft()
	{
		_leanLeft = true;
		_leanRight = false;
	}

	public void HeadLeanRight()
	{
		_leanRight = true;
		_leanLeft = false;
	}
	
	void LateUpdate () {
		if(!HeadGestureDetect.sideLean)
		{
			_leanLeft = false;
			_leanRight = false;
		}
	}
}
