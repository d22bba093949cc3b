using UnityEngine;

/// <summary>
/// On the head. Its roll (eulerAngles.z, positive to the left) past leanAngle is a side lean, told
/// to nodGUI every frame it lasts.
/// </summary>
public class HeadGestureDetect : MonoBehaviour
{
	public NodGUI nodGUI;
	public float leanAngle = 15f;

	static bool _sideLean = false;

	public static bool sideLean
	{
		get{ return _sideLean; }
	}

	void Update()
	{
		float roll = transform.eulerAngles.z;
		if (roll > 180f)
			roll -= 360f;

		_sideLean = Mathf.Abs(roll) > leanAngle;
		if (roll > leanAngle)
			nodGUI.HeadLeanLeft();
		else if (roll < -leanAngle)
			nodGUI.HeadLeanRight();
	}
}
