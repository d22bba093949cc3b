/*
 * Hooks that GUIManager calls: Setup before showing a screen, Cleanup before hiding it.
 */
using UnityEngine;

public class GUIScreen : MonoBehaviour 
{
	public virtual void Cleanup()
	{

	}

	public virtual void Setup()
	{

	}
}
