/*
 * Base for pooled enemies. Spawning remembers the pool, restarts the object's audio and wakes its
 * body. Despawning stops its coroutines and audio. Explode halts the body, returns the object to
 * its pool and spawns an Explosion where it was.
 */
using UnityEngine;
using PathologicalGames;

public class EnemyObjectController : Explodeable {

	private SpawnPool _pool;
	private AudioSourcePro _asp;
	
	public virtual void OnSpawned(SpawnPool pool)
	{
		_pool = pool;
		if(_asp == null) {
			_asp = gameObject.GetComponent<AudioSourcePro>();
		}
		if(_asp != null) {
			_asp.volume = 1;
			_asp.Play();
		}
        if (GetComponent<Rigidbody>() != null)
        {
            GetComponent<Rigidbody>().WakeUp();
        }
	}

	public virtual void OnDespawned()
	{
		StopAllCoroutines();
		if(_asp != null) {
			_asp.Stop();
		}
	}

    public void Remove(float timeStamp)
    {
        // An inactive object is already back in the pool, so a second Remove or Explode does not
        // despawn it twice.
        if(gameObject.activeSelf == false)
        {
            return;
        }
		_pool.Despawn(transform);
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
        Transform t = PoolManager.Pools["Explosions"].Spawn("Explosion");
        t.position = gameObject.transform.position;
    }
}
