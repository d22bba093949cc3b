/*
 * Runs a pooled enemy missile through its rigidbody. The body sleeps after creation and after
 * despawn, is cleared and woken on spawn, and gets a straight-line velocity toward targetPoint
 * from StartMissile. Explode stops the body, removes the missile and spawns a "DetailExplosion" at
 * its position.
 */
using UnityEngine;
using PathologicalGames;

public class EnemyProjectileController : EnemyObjectController {

	public Vector3 targetPoint;
	public float speed = 15.0f;

    private void Awake()
    {
		GetComponent<Rigidbody>().sleepThreshold = 0.0f;
		GetComponent<Rigidbody>().Sleep();
	}

	override public void OnSpawned (SpawnPool pool)
	{
		base.OnSpawned (pool);
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		GetComponent<Rigidbody>().WakeUp ();
    }

    override public void OnDespawned() {
        base.OnDespawned();
        GetComponent<Rigidbody>().sleepThreshold = 0.0f;
        GetComponent<Rigidbody>().Sleep();
        EnemyManager.DeactivateMissile();
    }

	/// <summary>
	/// The velocity is the unit direction times speed: a target 30 units ahead at speed 15 gives a
	/// velocity of 15 toward it, and a targetPoint at the missile's own position gives zero.
	/// </summary>
	private Vector3 MakeVelocityVector() {
		Vector3 speedVector = targetPoint - this.transform.position;
		speedVector.Normalize ();
		speedVector *= speed;
		return speedVector;
	}

	public void StartMissile () {
		GetComponent<Rigidbody>().velocity = MakeVelocityVector ();
		transform.LookAt (targetPoint);
	}

	public override void Explode(Vector3 force, bool volume = false, GameObject obj = null)
	{
		if (GetComponent<Rigidbody>() != null)
		{
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().Sleep();
		}
		Remove(Time.time);
		Transform expl = PoolManager.Pools["Explosions"].Spawn("DetailExplosion");
		expl.position = gameObject.transform.position;
	}
}
