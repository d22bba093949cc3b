/*
 * Ground enemy steered by a NavMeshAgent from its spawn point to an end point. It despawns itself
 * when it enters the chosen end point's trigger and spawns a GroundExplosion when destroyed. The
 * agent is switched on only while the object is spawned, and the destination is chosen 0.1 s after
 * spawning.
 */
using UnityEngine;
using PathologicalGames ;

public class GroundControllerTD : EnemyObjectController 
{
    [HideInInspector] public Transform currentDestination;
    [HideInInspector] public Transform spawnPoint;
	[HideInInspector] public Vector3 currentTarget;
	[HideInInspector] public float angleDisp;
	[HideInInspector] public bool atDestination = false;

	private NavMeshAgent agent;

	void Awake ()
    {
		agent=GetComponent<NavMeshAgent>();
		// The agent is kept off while pooled; OnSpawned enables it.
		agent.enabled = false;
	}

    public override void OnSpawned(SpawnPool pool)
    {
        base.OnSpawned(pool);
        agent.enabled = true;
        // The delay lets StartEnergyTank assign spawnPoint and warp the agent after Spawn returns,
        // before a destination is picked.
        Invoke("SetDestination", 0.1f);
	}

	public override void OnDespawned()
	{
		// Stops a pending destination pick from running on a pooled object.
		CancelInvoke("SetDestination");
		agent.enabled = false;
		base.OnDespawned();
	}

    public void SetPosition(Vector3 pos)
    {
        // Warp moves the agent straight to pos instead of pathing there.
        agent.Warp(pos);
    }

	public void SetDestination()
    {
        if(spawnPoint == null)
        {
            return;
        }
        currentDestination = BaseManager.GetEnemyEndPoint();
        // Keeps picking until the end point differs from the spawn point, at most 100 times, so a
        // level whose only end point is the spawn point keeps it.
        for(int tries = 0; tries < 100 && currentDestination.position == spawnPoint.position; tries++)
        {
            currentDestination = BaseManager.GetEnemyEndPoint();
        }
		agent.SetDestination(currentDestination.position);
        atDestination = false;
	}

	
	void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.transform == currentDestination)
        {
			Remove(Time.time);
		}
	}

    public override void Explode(Vector3 force, bool volume, GameObject obj)
    {
        if (GetComponent<Rigidbody>() != null)
        {
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().Sleep();
        }
        Remove(Time.time);
        Transform t = PoolManager.Pools["Explosions"].Spawn("GroundExplosion");
        t.position = gameObject.transform.position;
    }
}
