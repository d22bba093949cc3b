/*
 * Checks that GUIManager calls a screen's Setup and Cleanup at the right moments, and how
 * TalrarexCrosshair3D's static calls change the crosshair. Hide, disable and fade change the
 * crosshair, and safety mode turns it red and blocks lock-on.
 */
using UnityEngine;
using Xunit;

public class ScreenTests {
	/// <summary>
	/// Logs each call along with its object's active state, so the test can see whether the call
	/// came before or after the screen was shown or hidden.
	/// </summary>
	class Probe : GUIScreen {
		public string log = "";
		public override void Setup() { log += "setup " + gameObject.activeSelf + ", "; }
		public override void Cleanup() { log += "cleanup " + gameObject.activeSelf + ", "; }
	}

	[Fact]
	public void ShowScreenRunsSetupAndHideScreenRunsCleanup() {
		Play.Start();
		GameObject screen = new GameObject("Probe");
		screen.SetActive(false);
		Probe probe = screen.AddComponent<Probe>();
		// Puts the probe into the GameOver slot so that ShowScreen uses it.
		Object.FindObjectOfType<GUIManager>().GUIScreens[(int)GUIManager.ScreenType.GameOver] = screen;
		GUIManager.ShowScreen(GUIManager.ScreenType.GameOver);
		Assert.True(screen.activeSelf);
		GUIManager.HideScreen();
		Assert.False(screen.activeSelf);
		// Setup runs while the screen is still inactive, and Cleanup while it is still active.
		Assert.Equal("setup False, cleanup True, ", probe.log);
	}

	[Fact]
	public void CrosshairHidesDisablesFadesAndItsSafetyStopsLockOn() {
		Player p = Play.Start();
		Renderer r = GameObject.Find("Crosshair3D").GetComponent<Renderer>();
		GameObject reticle = GameObject.Find("TalrarexCrosshair2D");
		TalrarexCrosshair3D.Hide();
		Assert.Equal(0f, r.material.color.a);
		Assert.False(reticle.activeSelf);
		TalrarexCrosshair3D.Show();
		Assert.Equal(1f, r.material.color.a);
		Assert.True(reticle.activeSelf);
		TalrarexCrosshair3D.Disable();
		Assert.Equal(0f, r.material.color.a);
		TalrarexCrosshair3D.Enable();
		Assert.Equal(1f, r.material.color.a);
		TalrarexCrosshair3D.FadeOut();
		// Both fades finish within 0.2 s.
		p.Wait(0.2f);
		Assert.Equal(0f, r.material.color.a);
		TalrarexCrosshair3D.FadeIn();
		p.Wait(0.2f);
		Assert.Equal(1f, r.material.color.a);

		Play.Enter(p);
		PlayerManager.ToggleWeapon();
		GameObject enemy = new GameObject("Target");
		// The target is on the Enemy layer, has a collider and sits 50 units straight ahead of the
		// left eye, where the crosshair points.
		enemy.layer = Scene.Layer("Enemy");
		enemy.AddComponent<BoxCollider>();
		enemy.transform.position = CardboardCameraBody.leftEyePos.position + CardboardCameraBody.leftEyePos.forward * 50f;
		TalrarexCrosshair3D.SetSafetyMode(true);
		Assert.Equal(Color.red, r.material.color);
		Assert.Equal(Color.red, reticle.GetComponentInChildren<UnityEngine.UI.Image>(true).color);
		p.Wait(0.1f);
		// In safety mode the aimed-at target is not locked on. Once safety mode is off, it is
		// locked on within 0.1 s.
		Assert.Equal(0, ProjectorGUI.numTracked);
		TalrarexCrosshair3D.SetSafetyMode(false);
		p.Wait(0.1f);
		Assert.Equal(1, ProjectorGUI.numTracked);
		Assert.Empty(Engine.errors);
	}
}
