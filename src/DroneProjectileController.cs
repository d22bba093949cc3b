/*
 * Pooled projectile that flies straight at a target and is despawned by its first collision. When
 * that collision is with an energy shield, it flashes red, plays a hit sound and damages the
 * player, ending the game if that empties the shield. Spawning resets its motion and restarts its
 * audio.
 */
using UnityEngine;
using PathologicalGames;

public class DroneProjectileController : MonoBehaviour 
{
    public float speed = 10.0f;
    public int damage = 1;

    SpawnPool _pool;
    Transform _target;
    Vector3 _dir;
	private int _energyShieldLayer;
    private AudioSourcePro _asp;

    public void Awake()
	{
		_energyShieldLayer = LayerMask.NameToLayer("EnergyShield");
    }

    public void OnSpawned(SpawnPool pool)
    {
        _pool = pool;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().WakeUp();
		// The audio source is cached on the first spawn; objects without one skip the audio.
		if(_asp == null) {
			_asp = gameObject.GetComponent<AudioSourcePro>();
		}
		if(_asp != null) {
			_asp.volume = 1;
			_asp.Play();
		}
    }

    public void Remove()
    {
        _pool.Despawn(transform);
        GetComponent<Rigidbody>().Sleep();
    }

    public void SetTarget(Transform target)
    {
        _target = target;
        // Example: a target at (10, 0, 0) from the origin with speed 10 gives velocity (10, 0, 0);
        // the velocity is set only here.
        _dir = target.position - transform.position;
        _dir.Normalize();
        GetComponent<Rigidbody>().velocity = _dir * speed;
        transform.LookAt(target.position);
    }

	public void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.layer == _energyShieldLayer) {
			FadeManager.DamageFade(Color.red);
			SoundManager.PlaySFX("hit_power_fist", false, 0.0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0.0f, 1.0f);
			bool dead = PlayerManager.ApplyDamage(damage);
			if (dead) 
			{
				GameManager.GameOver(false, false);
			}
		} 
		Remove();
	}

    public Transform target
    {
        get { return _target;}
    }
}
