/*
 * Game-over screen hooks. Both simply call the empty GUIScreen methods.
 */
using UnityEngine;

public class Screen_GameOver : GUIScreen
{
	public override void Cleanup()
	{
		base.Cleanup();
	}
	
	public override void Setup()
	{
		base.Setup();
	}
}
