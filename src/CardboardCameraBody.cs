/*
 * Moves the CardboardMain rig between fixed cockpit views and a free build view. Awake caches the
 * rig, head and eye transforms in static fields, and Start places the rig at the PlayerCockpit
 * camera point. StartBuildCamera and StartCockpitCamera clear every cockpit's occupied flag, then
 * move the rig inside a FadeManager shutter callback. Because all state is static and _singleton
 * is overwritten in Awake, only one instance is expected, and static calls need Awake to have run
 * first.
 */
using UnityEngine;

public class CardboardCameraBody : CamBody
{
	public enum CameraMode
	{
		Fixed,
		Fly,
		Walk
	}

	public static CardboardCameraBody _singleton;
	private static Transform _cameraObjectPos;
	private static Transform _cameraPos;
	private static Vector3 _startPos;
	private static Quaternion _startRot;
	private static Transform _camCenter;
	private static Transform _leftEye;
	private static Transform _rightEye;
	/// <summary>
	/// Only recorded by the mode methods; nothing shown reads it.
	/// </summary>
	private static CameraMode _mode;
	private static Transform _buildPositon;
	private static TurretController _currentTurret;

	public TurretController[] cockpits;


	void Awake()
	{

		_singleton = this;

		_cameraObjectPos = GameObject.Find("CardboardMain").transform;
		_camCenter = GameObject.Find("CardboardMain").GetComponentInChildren<CardboardHead>().gameObject.transform;

		GameObject leftEyeObj = GameObject.Find("Main Camera Left");
		GameObject rightEyeObj = GameObject.Find("Main Camera Right");

		_leftEye = leftEyeObj.transform;
		_rightEye = rightEyeObj.transform;

		_mode = CameraMode.Fixed;

		GameObject buildPos = GameObject.Find("BuildPosition");

		// With no BuildPosition in the scene, one is made at this object's pose but 100 units
		// lower, e.g. y 5 becomes y -95.
		if (buildPos == null) {
			buildPos = new GameObject("BuildPosition");
			buildPos.transform.position = gameObject.transform.position;
			buildPos.transform.rotation = gameObject.transform.rotation;
			Vector3 p = buildPos.transform.position;
			p.y -= 100;
			buildPos.transform.position = p;
		}

		_buildPositon = buildPos.transform;

		// An empty inspector list falls back to every TurretController in the scene, in whatever
		// order FindObjectsOfType returns them.
		if (cockpits == null || cockpits.Length == 0) {
			cockpits = FindObjectsOfType<TurretController>();
		}

	}


	void Start()
	{
		_cameraPos = GameObject.Find("PlayerCockpit").GetComponent<TurretController>().cameraPosition;
		StartFixedMode(_cameraPos.position, _cameraPos.rotation);
	}

	public static Vector3 GetPointInFrontOfCamera(float offset)
	{
		Vector3 p = _camCenter.position;

		p += _camCenter.forward * offset;

		return p;
	}

	/// <summary>
	/// Unlike GetPointInFrontOfCamera, drops the vertical part of the gaze so the point stays at
	/// head height: looking 45 degrees down with offset 2 still gives a point 2 units straight
	/// ahead horizontally.
	/// </summary>
	public static Vector3 GetPointInFrontOfPlayer(float offset)
	{
		Vector3 p = _camCenter.position;

		Vector3 forward = _camCenter.forward;
		forward.y = 0;
		forward.Normalize();

		p += forward * offset;

		return p;
	}

	/// <summary>
	/// Re-applies the pose cached in Start, so it needs Start to have run.
	/// </summary>
	public void DelayedSetup()
	{
		StartFixedMode(_cameraPos.position, _cameraPos.rotation);
	}

	public static Transform eyePos { get { return _camCenter; } }
	public static Transform leftEyePos { get { return _leftEye; } }
	public static Transform rightEyePos { get { return _rightEye; } }

	public static Vector3 startPos { get { return _startPos; } }
	public static Quaternion startRot { get { return _startRot; } }

	public static void StartFlyMode(Vector3 pos, Quaternion rot)
	{
		_cameraObjectPos.rotation = rot;
		_cameraObjectPos.position = pos;
		_mode = CameraMode.Fly;
	}

	public static void StartFixedMode(Vector3 pos, Quaternion rot)
	{
		_cameraObjectPos.rotation = rot;
		_cameraObjectPos.position = pos;
		_mode = CameraMode.Fixed;
	}

	public static void StartBuildCamera()
	{
		// disable any occupied camera
		for (int i = 0; i < _singleton.cockpits.Length; i++) {
			_singleton.cockpits[i].isOccupied = false;
		}
		// The rig moves only when the shutter callback fires, while the cockpits are cleared at
		// once.
		FadeManager.StartShutters(() => {
			StartFlyMode(_buildPositon.position, _buildPositon.rotation);
		});
	}

	public static void StartCockpitCamera(int cockpitIndex = 0)
	{
		// disable any occupied camera
		for (int i = 0; i < _singleton.cockpits.Length; i++) {
			_singleton.cockpits[i].isOccupied = false;
		}

		// cockpitIndex must lie within cockpits; the default 0 picks the first entry.
		_currentTurret = _singleton.cockpits[cockpitIndex];
		_currentTurret.isOccupied = true;

		FadeManager.StartShutters(() => {
			StartFixedMode(_currentTurret.cameraPosition.position, _currentTurret.cameraPosition.rotation);
		});
	}
}
