/*
 * Plays a pooled explosion. On spawn it starts the particles, plays the audio with a random clip
 * name when any are listed, and starts a timer that despawns it after lifespan seconds. Any enemy
 * missile that enters its trigger is exploded too, so one blast can set off others.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ExplosionController : MonoBehaviour {
    private AudioSourcePro _asp;
    private SpawnPool _pool;
	public float lifespan = 5.0f;
	public string[] explosionSounds;

	private void Awake () {
        _asp = gameObject.GetComponent<AudioSourcePro>();
    }

    private void OnSpawned(SpawnPool pool)
    {
        _pool = pool;
        GetComponent<ParticleSystem>().Play();
        StartCoroutine(TimedDespawn());
		string sound = PickRandomSound ();
		if (sound != null) {
			_asp.clipName = sound;
		}

        _asp.Play();
    }

    private void OnDespawned()
    {
        _asp.Stop();
    }
		
	private string PickRandomSound () {
		
		if (explosionSounds == null)
			return null;
		if (explosionSounds.Length == 0)
			return null;
		// Range with integer arguments excludes its maximum, so three names give index 0, 1 or 2.
		return explosionSounds [UnityEngine.Random.Range (0, explosionSounds.Length)];
	}

    private IEnumerator TimedDespawn()
    {
        yield return new WaitForSeconds(lifespan);
        _pool.Despawn(transform);
    }
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("EnemyMissile"))
		{
			EnemyProjectileController pc = other.gameObject.GetComponent<EnemyProjectileController>();
			pc.Explode(Vector3.zero);
		}
	}
}
