/*
 * Drops its parent's HUD tracker once no camera renders it or it is disabled.
 */
using UnityEngine;

public class Trackable : MonoBehaviour 
{
	void OnBecameInvisible()
	{
		ProjectorGUI.UntrackObject(transform.parent.gameObject);
	}

	void OnDisable()
	{
		ProjectorGUI.UntrackObject(transform.parent.gameObject);
	}
}
