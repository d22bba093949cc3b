/*
 * Drives a pooled tank along the NavMesh toward the end point BaseManager supplies while a fire
 * loop runs. On spawn it aims at the camera eye position and starts shooting, then sets the
 * agent's destination a tenth of a second later; despawn cancels that call if it is still pending.
 * While _shooting is on, ShootAt activates the muzzle object every shotDelay seconds. A trigger
 * that carries an EnemyEndPoint removes the tank.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;

public class TankControllerTD : EnemyObjectController
{
	private NavMeshAgent agent;
	public Transform currentDestination;
	public Transform spawnPoint;
	public Vector3 currentTarget;
	public float angleDisp;
	public bool atDestination;
	private Transform turret;
	private Transform barrel;
	public GameObject muzzle;
	private bool _shooting = true;
	public float shotDelay = 5f;

	void Awake()
	{
		agent = GetComponent <NavMeshAgent> ();
		turret = transform.Find("Enemy_Tank_Tank_Gun_Barrel/turret");
		barrel = transform.Find ("Enemy_Tank_Tank_Gun_Barrel/barrel");
	}
		
	public override void OnSpawned(SpawnPool pool)
	{
		base.OnSpawned(pool);
		// _shooting starts true, so it must be cleared here, or StartShooting inside StartAiming
		// would return without starting the loop.
		this._shooting = false;
		StartAiming (CardboardCameraBody.eyePos.position);
		Invoke ("SetDestination", 0.1f);
	}
	
	public override void OnDespawned()
	{
		CancelInvoke("SetDestination");
		base.OnDespawned();
	}

	public void SetDestination()
	{
		currentDestination = BaseManager.GetEnemyEndPoint ();
		agent.SetDestination (currentDestination.position);
		this.atDestination = false;
	}

	public void StartShooting()
	{
		// This guard keeps a second call from starting a second fire loop.
		if (_shooting)
			return;

		this._shooting = true;
		this.StartCoroutine ("ShootAt");
	}

	public void EndShooting()
	{
		// The loop stops at once, so a StartShooting right after starts the only loop.
		this._shooting = false;
		this.StopCoroutine ("ShootAt");
	}
		
	public void StartAiming (Vector3 target)
	{
		this.StartCoroutine (this.Aim(target));
		this.StartShooting ();
	}

	private IEnumerator Aim (Vector3 target)
	{
		this.currentTarget = target;
		print ("aiming");
		float barrelRot = 0f;
		Quaternion newRotation = Quaternion.LookRotation(target - transform.position);
		float angle = Quaternion.Angle(turret.rotation, newRotation);
		Vector3 newRotationEuler = newRotation.eulerAngles;
		newRotationEuler.x = 0f;
		newRotationEuler.z = 0f;
		// The turret turns only while atDestination is true. If the flag is false when Aim starts,
		// or becomes false later, the loop ends and Reset swings the turret back to forward. Each
		// pass turns the turret up to 50 degrees per second and eases the barrel toward -25
		// degrees.
		while (atDestination)
		{
			angleDisp = angle;
			newRotation = Quaternion.LookRotation(target - transform.position);
			angle = Quaternion.Angle(turret.rotation, newRotation);
			newRotationEuler = newRotation.eulerAngles;
			turret.rotation = Quaternion.RotateTowards(turret.rotation, Quaternion.Euler(newRotationEuler), 25f * Time.deltaTime * 2f);
			angle = Quaternion.Angle(turret.rotation, newRotation);
			barrelRot = Mathf.LerpAngle(barrel.localEulerAngles.x, -25f, Time.deltaTime * 2f);
			barrel.localEulerAngles = new Vector3(barrelRot, barrel.localEulerAngles.y, barrel.localEulerAngles.z);
			yield return new WaitForSeconds(0.01f);
		}
		if (!atDestination)
			StartCoroutine (Reset());
		yield return null;
	}

	IEnumerator Reset()
	{
		print ("aiming");
		float barrelRot = 0f;
		Quaternion newRotation = Quaternion.LookRotation(transform.forward);
		float angle = Quaternion.Angle(turret.rotation, newRotation);
		Vector3 newRotationEuler = newRotation.eulerAngles;
		newRotationEuler.x = 0f;
		newRotationEuler.z = 0f;
		// The loop stops within 3.5 degrees of the body's forward; at 50 degrees per second, a
		// 60-degree offset takes about 1.1 s.
		while (angle > 3.5f)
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

	private IEnumerator ShootAt()
	{
		while (this._shooting)
		{
			Fire ();
			// Fire runs before the first wait, so shooting starts at once and repeats every
			// shotDelay seconds until _shooting is cleared.
			yield return new WaitForSeconds (shotDelay);
		}
		yield return null;
	}

	public void Fire()
	{
		this.muzzle.SetActive (true);
	}

	void OnTriggerEnter(Collider collider)
	{
		// Only triggers with an EnemyEndPoint component count; other triggers are ignored.
		if (collider.GetComponent <EnemyEndPoint> () != null) {
			this.Remove (Time.time);
		}
	}
}
