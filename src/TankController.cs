/*
 * Runs a pooled tank that aims at the camera eye position and fires plasma balls. On spawn it
 * finds its turret parts, builds a Structure/Background layer mask and starts two loops: AutoAim
 * keeps the turret facing the eye, and AttemptShot fires once fireDelay has passed since the last
 * shot and the line of fire is clear. A shot charges for chargeTime seconds with the Gun shown.
 * Shoot then sends the ball, restarts the timer and schedules both a swing back to forward and
 * another shot.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;

public class TankController : GroundControllerTD
{
    private Transform turret;
    private Transform barrel;
    private Transform _target;
    private GameObject _beam;
    private bool _shooting;
    public float aimSpeed = 50f;
    public float barrelSpeed = 2f;
    public float chargeTime = 5f;
	public float fireDelay = 10f;
	private float _shotTimestamp;
	private static int _layerMask;

	public override void OnSpawned(SpawnPool pool)
	{
		// Each layer index becomes one bit: if Structure were layer 8 and Background layer 9, the
		// mask would be 256 | 512 = 768.
		_layerMask = 1 << LayerMask.NameToLayer("Structure");
		_layerMask |= 1 << LayerMask.NameToLayer("Background");
        turret = transform.Find("body/turret");
        barrel = transform.Find("body/turret/barrel");
        _target = CardboardCameraBody.eyePos;
        _shooting = false;
        _beam = transform.Find("body/turret/barrel/Gun").gameObject;
        _beam.SetActive(false);
		// The stamp starts at spawn, so the first shot waits at least fireDelay seconds.
		_shotTimestamp = Time.time;
        base.OnSpawned(pool);
		this.StartAI ();
    }

	override public void OnDespawned()
	{
		base.OnDespawned();
		_shooting = false;
		_beam.SetActive(false);
	}

	public void StartAI()
	{
		if (this._target.rotation.x == float.NaN) {
			return;
		}
		this.StartCoroutine (this.AutoAim ());
		this.StartCoroutine (this.AttemptShot ());
	}

	private IEnumerator Delay()
	{
		yield return new WaitForSeconds (fireDelay);
		// After fireDelay the barrel is raised again, and StartShot follows a hundredth of a
		// second later; StartShot does nothing if a charge is still running.
		this.StartCoroutine (this.Aim ());
		this.Invoke ("StartShot", 0.01f);
	}

	private IEnumerator AutoAim()
	{
		// The target position is sampled again on every pass, so the turret follows the head.
		Vector3 target = _target.position;
		Quaternion newRotation = Quaternion.LookRotation(target - transform.position);
		Vector3 newRotationEuler = newRotation.eulerAngles;
		newRotationEuler.x = 0f;
		newRotationEuler.z = 0f;

		while (true)
		{
			target = _target.position;
			newRotation = Quaternion.LookRotation(target - transform.position);
			newRotationEuler = newRotation.eulerAngles;
			newRotationEuler.x = 0f;
			newRotationEuler.z = 0f;
			newRotation = Quaternion.LookRotation(target - transform.position);
			newRotationEuler = newRotation.eulerAngles;
			turret.rotation = Quaternion.Euler(newRotationEuler);
            yield return new WaitForSeconds(0.01f);
		}
	}

    private IEnumerator Aim()
    {
        Vector3 target = _target.position;
        float barrelRot = 0f;   
        Quaternion newRotation = Quaternion.LookRotation(target - transform.position);
        float angle = Quaternion.Angle(turret.rotation, newRotation);
        Vector3 newRotationEuler = newRotation.eulerAngles;
        newRotationEuler.x = 0f;
        newRotationEuler.z = 0f;

		// The target is read once, before the loop. Each pass turns the turret by at most aimSpeed
		// degrees per second, so 40 degrees at 50 takes about 0.8 s, and eases the barrel toward
		// -25 degrees. The loop ends only when the angle measured before a step is exactly zero.
		while (angle > 0f)
        {
            newRotation = Quaternion.LookRotation(target - transform.position);
            angle = Quaternion.Angle(turret.rotation, newRotation);
            newRotationEuler = newRotation.eulerAngles;
            turret.rotation = Quaternion.RotateTowards(turret.rotation, Quaternion.Euler(newRotationEuler), Time.deltaTime * aimSpeed);
            barrelRot = Mathf.LerpAngle(barrel.localEulerAngles.x, -25f, Time.deltaTime * barrelSpeed);
            barrel.localEulerAngles = new Vector3(barrelRot, barrel.localEulerAngles.y, barrel.localEulerAngles.z);
            yield return new WaitForSeconds(0.01f);
        }
        yield return null;
    }

	private IEnumerator AttemptShot () 
	{
		bool shoot = false;
		while (true) 
		{
			yield return new WaitForSeconds(0.1f);
			// This is checked every 0.1 s. With fireDelay 10 and chargeTime 5, a shot begun at
			// t=13 fires at 18, Shoot resets the stamp to 18, and this check next passes at t=28.
			if (Time.time - _shotTimestamp >= fireDelay && IsShotClear () && (shoot == false))
			{	
				_shotTimestamp = Time.time;
				shoot = true;
				this.StartCoroutine("ShootAt");
			}
			shoot = false;
		}
	}

    public void StartShot()
    {
        // A shot already charging takes the place of this one, and this one holds off the check
        // loop's, so each shot starts one more chain at most.
        if (_shooting) { return; }
        _shotTimestamp = Time.time;
        StartCoroutine("ShootAt");
    }

	public bool IsShotClear()
	{
		// The shot is clear when no collider on the masked layers lies within a capsule of radius
		// 1 running from the gun to the eye.
		return (!Physics.CheckCapsule (_beam.transform.position, this._target.position, 1f, _layerMask));
	}

    private IEnumerator ShootAt()
    {
        // Halting the return swing keeps Reset from turning the turret away while the shot
        // charges; both coroutines are started by name, so the string stop matches.
        StopCoroutine("Reset");
        _shooting = true;
        _beam.SetActive(true);
        yield return new WaitForSeconds(chargeTime);
        Shoot();
        _beam.SetActive(false);
        _shooting = false;
        yield return null;
    }

    public void Shoot()
    {
		_shotTimestamp = Time.time;
		SoundManager.PlaySFX("P_PK_RT_GunToAir", false, 0f, 1f, 1f, transform.position);
        Transform proj = PoolManager.Pools["Enemies"].Spawn("TankPlasmaBall");
        proj.position = _beam.transform.position;
		DroneProjectileController plasmaBall = proj.gameObject.GetComponent<DroneProjectileController>();
        plasmaBall.SetTarget(CardboardCameraBody.eyePos);
        // After each shot the turret returns forward until the next shot charges, while Delay
        // schedules another aim and shot after fireDelay.
        StartCoroutine("Reset");
        StartCoroutine(Delay());
    }

    private IEnumerator Reset()
    {
        float barrelRot = 0f;
        // The goal is the tank body's own forward. The turret turns at 50 degrees per second until
        // it is within 0.5 degrees, so a 90-degree offset takes about 1.8 s, while the barrel
        // eases back to level.
        Quaternion newRotation = Quaternion.LookRotation(transform.forward);
        float angle = Quaternion.Angle(turret.rotation, newRotation);
        Vector3 newRotationEuler = newRotation.eulerAngles;
        newRotationEuler.x = 0f;
        newRotationEuler.z = 0f;
		while (angle > 0.5f)
        {
            turret.rotation = Quaternion.RotateTowards(turret.rotation, Quaternion.Euler(newRotationEuler), 25f * Time.deltaTime * 2f);
            angle = Quaternion.Angle(turret.rotation, newRotation);
            //Mathf.LerpAngle produces a fluid movement.
            barrelRot = Mathf.LerpAngle(barrel.localEulerAngles.x, 0f, Time.deltaTime * 2f);
            //Change the angle towards 0 smoothly.
            barrel.localEulerAngles = new Vector3(barrelRot, barrel.localEulerAngles.y, barrel.localEulerAngles.z);
            yield return new WaitForSeconds(0.01f);
        }
        yield return null;
    }

    public bool shooting
    {
        get { return _shooting; }
    }
}
