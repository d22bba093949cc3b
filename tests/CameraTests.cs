/*
 * Builds a small camera scene by hand and checks the two camera bodies: the move between the
 * cockpit eye and the build position behind the shutters, and the points they give in front of the
 * camera and of the player. Load parents the Cardboard head and the cockpit's camera position,
 * adds the fader the shutters use, and steps once so the bodies take their first position. The
 * cockpit's TurretController is only read for isOccupied.
 */
using UnityEngine;
using Xunit;

public class CameraTests {
	static GameObject Obj(string name, GameObject parent, float y = 0f) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(0f, y, 0f);
		return go;
	}

	// A Cardboard rig, a cockpit at 30 with its camera position 1.5 higher, the shutters and both bodies at 5.
	static TurretController Load() {
		TurretController cockpit = null;
		Engine.Load("Cameras", () => {
			GameObject head = Obj("Head", Obj("CardboardMain", null));
			head.AddComponent<CardboardHead>();
			Obj("Main Camera Left", head);
			Obj("Main Camera Right", head);
			GameObject pc = Obj("PlayerCockpit", null, 30f);
			Obj("CameraPosition", Obj("CockpitHolder", Obj("Body", pc)), 1.5f);
			cockpit = pc.AddComponent<TurretController>();
			cockpit.enabled = false;
			MeshRenderer fader = new GameObject("Fader").AddComponent<MeshRenderer>();
			fader.sharedMaterial = new Material(Shader.Find("Standard"));
			new GameObject("Fade").AddComponent<FadeManager>().fader = fader;
			Obj("Rig", null, 5f).AddComponent<CardboardCameraBody>();
			Obj("Body", null, 5f).AddComponent<CameraBody>();
		});
		// After one step the rig sits at the cockpit's camera position, 30 + 1.5 = 31.5 up.
		Engine.Step();
		return cockpit;
	}

	[Fact]
	public void BodiesGoToTheBuildPositionAndBackToTheCockpitBehindTheShutters() {
		TurretController cockpit = Load();
		Transform rig = GameObject.Find("CardboardMain").transform;
		Assert.Equal(new Vector3(0f, 31.5f, 0f), rig.position);
		CardboardCameraBody.StartBuildCamera();
		CameraBody.StartBuildCamera();
		Assert.False(cockpit.isOccupied);
		Assert.Equal(CameraBody.CameraMode.Fixed, CameraBody.mode);
		// Within 0.6 s the rig reaches y -95 and the mode goes from Fixed to Fly. The cockpit
		// calls bring it back to 31.5 and Fixed in the same time.
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(0f, -95f, 0f), rig.position);
		Assert.Equal(CameraBody.CameraMode.Fly, CameraBody.mode);
		CardboardCameraBody.StartCockpitCamera();
		CameraBody.StartCockpitCamera();
		Assert.True(cockpit.isOccupied);
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(0f, 31.5f, 0f), rig.position);
		Assert.Equal(CameraBody.CameraMode.Fixed, CameraBody.mode);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PointsAheadOfTheCameraAndOfThePlayer() {
		Load();
		// A pose of -30 about x and 90 about y looks along +x, tilted 30 degrees up. So 10 ahead
		// of the eye (0, 31.5, 0) is 10 * (cos 30°, 0.5, 0), about (8.66, 5, 0) further. The point
		// in front of the player ignores the tilt and lies 10 along +x.
		CardboardHead.pose = Quaternion.Euler(-30f, 90f, 0f);
		Engine.Step();
		Vector3 eye = new Vector3(0f, 31.5f, 0f);
		Vector3 ahead = eye + new Vector3(Mathf.Cos(Mathf.PI / 6f), 0.5f, 0f) * 10f;
		Assert.True(Vector3.Distance(ahead, CardboardCameraBody.GetPointInFrontOfCamera(10f)) < 0.01f);
		Assert.True(Vector3.Distance(ahead, CameraBody.GetPointInFrontOfCamera(10f)) < 0.01f);
		Assert.True(Vector3.Distance(eye + Vector3.right * 10f, CardboardCameraBody.GetPointInFrontOfPlayer(10f)) < 0.01f);
	}
}
