using UnityEngine;

/// <summary>
/// Turns the turret body on the y axis and the gun on the x axis toward the crosshair, each limited
/// to plus or minus 90 degrees.
/// </summary>
public class TurretController : MonoBehaviour
{
    public float speed = 5f;
    public bool isOccupied = true;

    Transform _gunTrans;
    Plane _limitPlane;
    Plane _sidePlane;

    bool _hasLeftPlane;
    bool _rightPlaneSide;

    Vector3 _lastPos;

    static TurretController _singleton;

    Transform _cameraPosition;
    Transform _gunPosition;

    public HeatMeter leftHeatMeter;
    public HeatMeter rightHeatMeter;

    Quaternion _startRotation;

    void Awake ()
    {
        _singleton = this;

        _hasLeftPlane = false;
        _rightPlaneSide = false;

        _limitPlane = new Plane();
        // The limit plane faces world forward through the start position; targets behind it are
        // not followed.
        _limitPlane.SetNormalAndPosition(Vector3.forward, gameObject.transform.position);

        _sidePlane = new Plane();
        _sidePlane.SetNormalAndPosition(Vector3.right, gameObject.transform.position);

        _startRotation = transform.rotation;

        Transform cockpitHolder = transform.Find("Body").Find("CockpitHolder");
        _cameraPosition = cockpitHolder.Find("CameraPosition");

        _gunPosition = transform.Find("Body").Find("BeamTurrent");
    }

	void Start () 
	{
		_gunTrans = transform.FindChild("Body").FindChild("BeamTurret");
	}

    void Update () 
    {
        if(isOccupied) {
            PerformRotations();
        }
    }

    /*
     * This function computes and sets the rotation of the turret for a given target.
     * It takes into account the limit plane, so the turret won't rotate "behind him".
     * For this there is some dark magic going on. I am sure this could be improved ;)
     */
    void PerformRotations () {
        // store rotations to avoid full 360 overlaps
        Quaternion bodyRot = transform.localRotation;

        // get the target position
        Vector3 targetPos = TalrarexCrosshair3D.GetTargetPoint();

        // if target on the "wrong" side of the limit plane, go back to the point we last saw from the right side of the plane
        if (!_limitPlane.GetSide(targetPos)) { 
            // player does not see left plane anymore -> it's on the right

            if (_hasLeftPlane)
            { // target is on the wroing plane but was on the right plane before
                targetPos = _lastPos;
            }
            else
            {
                // check on which side it was on so we can correctly restore the position
                _rightPlaneSide = _sidePlane.GetSide(targetPos);
                _hasLeftPlane = true;

                targetPos.z = transform.position.z;
                _lastPos = targetPos;
            }
        }
        else if (_hasLeftPlane) 
        {
            _hasLeftPlane = false;
            _rightPlaneSide = false;
        }
        else
        {
            _hasLeftPlane = false;
            _rightPlaneSide = false;
        }

        // this code part rotates the base
        {
            Vector3 lookDir = (targetPos - transform.position).normalized;

            Quaternion newRot = Quaternion.LookRotation(lookDir, Vector3.up);

            // Each Euler axis is eased toward the look rotation by deltaTime times speed, so a
            // larger speed turns faster.
            transform.rotation = Quaternion.Euler(new Vector3(
                                                        Mathf.LerpAngle(transform.rotation.eulerAngles.x, newRot.eulerAngles.x, Time.deltaTime * speed),
                                                        Mathf.LerpAngle(transform.rotation.eulerAngles.y, newRot.eulerAngles.y, Time.deltaTime * speed),
                                                        Mathf.LerpAngle(transform.rotation.eulerAngles.z, newRot.eulerAngles.z, Time.deltaTime * speed)
                                                       ));

            // Only local yaw is kept from the body turn, while the stored pitch and roll are put
            // back.
            transform.localRotation = Quaternion.Euler(bodyRot.eulerAngles.x, transform.localRotation.eulerAngles.y, bodyRot.eulerAngles.z); // reset other axes

            ClampYRotation(-90f, 90f, transform);
        }

        // this part is for the gun
        bodyRot = _gunTrans.localRotation; // custom position of gun could lead to weird y rotations

        Vector3 lookDir2 = (targetPos - _gunTrans.position).normalized;
        Quaternion newRot2 = Quaternion.LookRotation(lookDir2, Vector3.up);

        _gunTrans.rotation = Quaternion.Euler(new Vector3(
                                                    Mathf.LerpAngle(_gunTrans.rotation.eulerAngles.x, newRot2.eulerAngles.x, Time.deltaTime * speed),
                                                    Mathf.LerpAngle(_gunTrans.rotation.eulerAngles.y, newRot2.eulerAngles.y, Time.deltaTime * speed),
                                                    Mathf.LerpAngle(_gunTrans.rotation.eulerAngles.z, newRot2.eulerAngles.z, Time.deltaTime * speed)
                                                   ));

        // The gun keeps only its pitch, while its stored local yaw and roll are put back.
        _gunTrans.localRotation = Quaternion.Euler(_gunTrans.localRotation.eulerAngles.x, bodyRot.eulerAngles.y, bodyRot.eulerAngles.z); // reset other axes

        ClampXRotation(-90f, 90f, _gunTrans);
    }

    /**
     * Clamps a given transforms rotation around the y axis between two angles.
     */
    void ClampYRotation (float minAngle, float maxAngle, Transform t, float clampAroundAngle = 0) {
        // Moving by 180 and wrapping turns the angle into -180 to 180 around clampAroundAngle. For
        // example 350 becomes -10 before the clamp, so -90 to 90 works across 0.
        clampAroundAngle += 180f;

        float rotAngle = t.rotation.eulerAngles.y - clampAroundAngle;
        rotAngle = WrapAngle(rotAngle); // wraps between 0 and 360
        rotAngle -= 180f; // wraps around 0 degrees point

        float clampedAngle = Mathf.Clamp(rotAngle, minAngle, maxAngle);

        clampedAngle += 180f; // end of ensuring that we have [~180,+180] and back to [0,360] again

        t.rotation = Quaternion.Euler(t.rotation.eulerAngles.x, clampedAngle + clampAroundAngle, t.rotation.eulerAngles.z);
    }

    /**
     * Clamps a given transforms rotation around the x axis between two angles.
     */
    void ClampXRotation (float minAngle, float maxAngle, Transform t, float clampAroundAngle = 0) {
        clampAroundAngle += 180f;

        float rotAngle = t.rotation.eulerAngles.x - clampAroundAngle;
        rotAngle = WrapAngle(rotAngle); // wraps between 0 and 360
        rotAngle -= 180f; // wraps around 0 degrees point

        float clampedAngle = Mathf.Clamp(rotAngle, minAngle, maxAngle);

        clampedAngle += 180f; // end of ensuring that we have [~180,+180] and back to [0,360] again

        t.rotation = Quaternion.Euler(clampedAngle + clampAroundAngle, t.rotation.eulerAngles.y, t.rotation.eulerAngles.z);
    }

    /*
     * Wraps angles between 0 and 360.
     * Bug in unity: adding 360s to a negative angle will never get to the wanted angle 
     * (it will always be off, proof with debugger)
     */
    float WrapAngle (float angle) {
        // The loop brings negative angles up to positive before Mathf.Repeat, giving a result from
        // 0 up to but not including 360.
        while(angle < 0f) {
            angle += 360f;
        }

        return Mathf.Repeat(angle, 360f);
    }

    public static void SetHeatMeterColor(Color col)
    {
        // Needs an instance to have run Awake and both heat meters to be set.
        _singleton.leftHeatMeter.SetColor(col);
        _singleton.rightHeatMeter.SetColor(col);
    }

    public Transform cameraPosition 
    {
        get 
        {
            return _cameraPosition;
        }
    }

    public Quaternion startingRotation 
    {
        get {
            return _startRotation;
        }
    }
}
