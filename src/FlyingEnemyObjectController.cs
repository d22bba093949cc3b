/*
 * Flying enemies travel kinematically along a spline path. The first Explode on one with a
 * rigidbody turns it into a tumbling physics body and marks it dying, and later Explode calls are
 * ignored. A dying enemy that hits a background, default or structure collider is despawned with
 * an explosion. Spawning clears the dying state and both damage effects.
 */
using UnityEngine;
using PathologicalGames;

public class FlyingEnemyObjectController : EnemyObjectController {
	public GameObject damageEffect;
	public GameObject killDamageEffect;

	private bool _dying;

	public override void OnSpawned(SpawnPool pool)
	{
		_dying = false;
        if (GetComponent<Rigidbody>() != null)
        {
            // The body stays kinematic while alive so the spline mover places it; the base
            // OnSpawned then wakes it.
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Rigidbody>().Sleep();
        }
		damageEffect.SetActive(false);
		killDamageEffect.SetActive(false);
		base.OnSpawned(pool);
	}

	public override void OnDespawned()
	{
        if (GetComponent<Rigidbody>() != null)
        {
            GetComponent<Rigidbody>().Sleep();
        }
		base.OnDespawned();
		damageEffect.SetActive(false);
		killDamageEffect.SetActive(false);
	}
	
    public override void Explode(Vector3 force, bool volume, GameObject obj)
    {
		if(_dying == true) {
			return;
		}

		damageEffect.SetActive(false);
		killDamageEffect.SetActive(true);
        // Lets this object or a parent stop firing; a receiver is optional.
        SendMessageUpwards("StopShot", SendMessageOptions.DontRequireReceiver);
        if (GetComponent<Rigidbody>() != null)
        {
			_dying = true;

			SWS.splineMoveMessagesD smm = gameObject.GetComponent<SWS.splineMoveMessagesD>();
			GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().WakeUp();
            // The fall starts at the path speed so the plunge carries on the flight's momentum.
            GetComponent<Rigidbody>().velocity = smm != null ? smm.GetWaypointVelocity() : Vector3.zero;
			GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
            // Random.insideUnitSphere has a length of at most 1, so the spin rate is at most 520,
            // and the body's maxAngularVelocity can clamp it further.
            GetComponent<Rigidbody>().angularVelocity = Random.insideUnitSphere * (500.0f + Random.value * 20.0f);
			Transform t = PoolManager.Pools["Explosions"].Spawn("DroneExplosion");
			t.position = gameObject.transform.position;

			if(smm != null) {
				smm.Stop();
			}
			// Halts any DrainEnergy on this object or its children.
			BroadcastMessage("StopDraining", SendMessageOptions.DontRequireReceiver);
        }
    }

	public override void EndDamageEffect()
	{
		damageEffect.SetActive(false);
	}

	public override void StartDamageEffect()
	{
	}

	public void OnCollisionEnter(Collision collision)
	{
		// Only a falling, dying enemy reacts to collisions.
		if(_dying == false) {
			return;
		}

		if (collision.gameObject.layer != LayerMask.NameToLayer("Background") &&
			collision.gameObject.layer != LayerMask.NameToLayer("Default") &&
			collision.gameObject.layer != LayerMask.NameToLayer("Structure")) 
		{
			return;
		}
		InstaKill();
	}

    public void InstaKill()
    {
        Remove(Time.time);
        Transform t = PoolManager.Pools["Explosions"].Spawn("Explosion");
        t.position = gameObject.transform.position;
    }

	public bool dying
	{
		get { return _dying;}
	}
}
