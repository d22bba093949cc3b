/*
 * Tests the trackers that mark objects on screen: HUDManager's boxes, VRHUDManager's lock-on
 * indicator and ProjectorGUI's lock-on text. The Load helper builds a camera and a shared target
 * before each scene is used.
 */
using UnityEngine;
using Xunit;

public class HudTests {
	/// <summary>
	/// Static so the lambdas passed to Load and the test body share the same target. Each call to
	/// Load replaces it.
	/// </summary>
	static GameObject _target;

	static void Load(System.Action build) {
		Engine.Load("Hud", () => {
			GameObject eye = new GameObject("Eye");
			// The tag lets Camera.main find this camera, which the box positions are compared
			// against.
			eye.tag = "MainCamera";
			eye.AddComponent<Camera>();
			_target = new GameObject("Target");
			_target.transform.position = new Vector3(1f, 2f, 20f);
			build();
		});
		// One frame lets the new components start before the test tracks anything.
		Engine.Step();
	}

	[Fact]
	public void TrackingBoxesFollowTheirObjectsOnScreen() {
		GameObject box = null;
		Load(() => {
			box = Engine.Prefab(new GameObject("Box", typeof(RectTransform)));
			box.AddComponent<TrackingBox>();
			GameObject hud = new GameObject("HUD");
			hud.AddComponent<Canvas>();
			hud.AddComponent<HUDManager>().boxPrefab = box;
		});
		HUDManager.TrackObject(_target);
		TrackingBox tracker = Object.FindObjectOfType<TrackingBox>();
		_target.transform.position = new Vector3(-3f, 1f, 15f);
		Engine.Step();
		Assert.Equal(Camera.main.WorldToScreenPoint(_target.transform.position), tracker.transform.position);
		// The box corners sit 50 units either side of its centre.
		Assert.Equal(new Vector3(-50f, -50f, 0f), tracker.vertices[0].position);
		Assert.Equal(new Vector3(50f, 50f, 0f), tracker.vertices[2].position);
		Vector3 last = tracker.transform.position;
		// A deactivated target no longer moves its box, even after its position changes.
		_target.SetActive(false);
		_target.transform.position = Vector3.forward * 30f;
		Engine.Step();
		Assert.Equal(last, tracker.transform.position);
		GameObject other = new GameObject("Other");
		HUDManager.TrackObject(other);
		// Removing an object in the same frame it was tracked leaves no box. By then no box
		// remains for the deactivated target either.
		HUDManager.RemoveObject(other);
		Engine.Step();
		Assert.Null(Object.FindObjectOfType<TrackingBox>());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void VRHUDShowsLockOnWhileItsObjectsAreActive() {
		GameObject lockOn = null;
		Load(() => {
			lockOn = new GameObject("LockOn");
			new GameObject("Radar").AddComponent<CockpitConsoleRadar>().lockonIndicator = lockOn;
			new GameObject("VRHUD").AddComponent<VRHUDManager>();
		});
		VRHUDManager.TrackObject(_target);
		Engine.Step();
		Assert.True(lockOn.activeSelf);
		_target.SetActive(false);
		Engine.Step();
		Assert.False(lockOn.activeSelf);
	}

	[Fact]
	public void ProjectorGUIUntracksLostTargets() {
		Play.Start();
		GameObject enemy = new GameObject("Enemy");
		enemy.transform.position = new Vector3(0f, 40f, 60f);
		ProjectorGUI.TrackObject(enemy);
		// Tracking the same object twice still counts as one.
		ProjectorGUI.TrackObject(enemy);
		Assert.Equal(1, ProjectorGUI.numTracked);
		Assert.Equal("LOCK ON", Play.Screen("LockOn"));
		// ProjectorGUI drops a target once it is inactive, after one frame, and its LOCK ON text
		// goes away.
		enemy.SetActive(false);
		Engine.Step();
		Assert.Equal(0, ProjectorGUI.numTracked);
		Assert.Null(Play.Screen("LockOn"));
		Assert.Empty(Engine.errors);
	}
}
