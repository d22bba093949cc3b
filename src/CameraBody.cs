/*
 * Holds the scene's camera state in statics: a mode (Fixed, Fly or Walk), eye transforms read from
 * CardboardCameraBody, and a list of TurretController cockpits. Awake registers the instance,
 * finds or creates a BuildPosition object and fills the cockpit list if none was assigned. Start
 * then reads the camera position of the PlayerCockpit object and enters Fixed mode.
 * StartBuildCamera and StartCockpitCamera clear every cockpit's occupied flag first. They change
 * the mode only inside the callback passed to FadeManager.StartShutters.
 */
using UnityEngine;

/// <summary>
/// Top-level class that manages all camera state.
/// </summary>
public class CameraBody : MonoBehaviour
{
    public enum CameraMode
    {
        Fixed,
        Fly,
        Walk
    }
    public static CameraBody _singleton;

    private static Transform _cameraPos;

    private static Vector3 _startPos;
    private static Quaternion _startRot;

    public TurretController[] cockpits;

    private static CameraMode _mode;

    void Awake()
    {
        _singleton = this;
        _mode = CameraMode.Fixed;

        GameObject buildPosGo = GameObject.Find("BuildPosition");
        if (buildPosGo == null)
        {
            buildPosGo = new GameObject("BuildPosition");
            buildPosGo.transform.position = gameObject.transform.position;
            buildPosGo.transform.rotation = gameObject.transform.rotation;

            // A created BuildPosition has this object's rotation and sits 100 units below it. For
            // example, a camera at y = 20 gives a build position at y = -80.
            Vector3 p = buildPosGo.transform.position;
            p.y -= 100;
            buildPosGo.transform.position = p;
        }

        _buildPositon = buildPosGo.transform;

        // If the list is empty or unassigned, it falls back to every TurretController in the
        // scene, in the order FindObjectsOfType returns them. StartCockpitCamera's cockpitIndex
        // indexes this order.
        if (cockpits == null || cockpits.Length == 0)
        {
            cockpits = FindObjectsOfType<TurretController>();
        }
    }

    void Start()
    {
        // Start needs a scene object named PlayerCockpit that carries a TurretController, and
        // throws if there is none.
        TurretController tc = GameObject.Find("PlayerCockpit").GetComponent<TurretController>();
        _cameraPos = tc.cameraPosition;

        StartFixedMode(_cameraPos.position, _cameraPos.rotation);
    }

    public static Transform camLeft { get { return CardboardCameraBody.leftEyePos; } }

    public static Transform camRight { get { return CardboardCameraBody.rightEyePos; } }

    public static CameraMode mode { get { return _mode; } }

    public static Vector3 startPos { get { return _startPos; } }
    public static Quaternion startRot { get { return _startRot; } }

    public static Vector3 GetPointInFrontOfCamera(float offset)
    {
        // The left eye is the view origin. For example, an offset of 2 gives the point 2 units
        // along the left eye's forward.
        Vector3 p = camLeft.position;
        p += camLeft.forward * offset;

        return p;
    }

    public static void StartFlyMode(Vector3 pos, Quaternion rot)
    {
        _mode = CameraMode.Fly;
    }

    public static void StartFixedMode(Vector3 pos, Quaternion rot)
    {
        _mode = CameraMode.Fixed;
    }

    private static Transform _buildPositon;
    public static void StartBuildCamera()
    {
        for (int i = 0; i < _singleton.cockpits.Length; ++i)
        {
            _singleton.cockpits[i].isOccupied = false;
        }

        FadeManager.StartShutters(() =>
        {
            StartFlyMode(_buildPositon.position, _buildPositon.rotation);
        });
    }

    private static TurretController _currentTurret;

    /// <summary>
    /// cockpitIndex must lie within the cockpits array. All cockpits are freed first, so after this
    /// call at most one is marked occupied.
    /// </summary>
    public static void StartCockpitCamera(int cockpitIndex = 0)
    {
        for (int i = 0; i < _singleton.cockpits.Length; ++i)
        {
            _singleton.cockpits[i].isOccupied = false;
        }

        _currentTurret = _singleton.cockpits[cockpitIndex];
        _currentTurret.isOccupied = true;

        // The callback reads _currentTurret when the shutters call it, not when this method runs.
        FadeManager.StartShutters(() =>
        {
            StartFixedMode(_currentTurret.cameraPosition.position, _currentTurret.cameraPosition.rotation);
        });
    }
}
