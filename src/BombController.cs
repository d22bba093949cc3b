/*
 * Enemy bomb kept in a spawn pool. Spawning resets its motion and hit points, player bullets wear
 * the hit points down, and any other collision detonates it. A bomb shot down by a bullet only
 * explodes, while one that hits anything else also damages every structure and shield collider
 * within damageRadius. Despawning puts the body to sleep and lowers the enemy manager's missile
 * count.
 */
using UnityEngine;
using PathologicalGames;

public class BombController : Explodeable 
{
    public int shieldDamage = 2;
	public float damageRadius = 50.0f;
    private SpawnPool _pool;
	private EnemyItem _ei;

	void Awake()
	{
		// A sleep threshold of 0 stops the body from sleeping on its own, so it stays awake or
		// asleep only as Sleep and WakeUp say.
		GetComponent<Rigidbody>().sleepThreshold = 0;
		GetComponent<Rigidbody>().Sleep();
		_ei = gameObject.GetComponent<EnemyItem>();
	}

	void Start()
	{
		GetComponent<Rigidbody>().WakeUp();
	}

    public void OnSpawned(SpawnPool pool)
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Rigidbody>().WakeUp();
		// A pooled bomb keeps the damage from its previous life unless the hit points are restored
		// here.
		_ei.curHP = _ei.HP;
        _pool = pool;
    }

    public void OnDespawned()
    {
        GetComponent<Rigidbody>().sleepThreshold = 0;
        GetComponent<Rigidbody>().Sleep();
		EnemyManager.DeactivateMissile();
    }

    public override void Explode(Vector3 force, bool volume, GameObject obj)
    {
        Transform t = PoolManager.Pools["Explosions"].Spawn("Explosion");
		t.position = transform.position;
        Remove();
		// obj is the bullet when the bomb is shot down, so only impacts with other objects deal
		// area damage.
		if(obj == null) {
			DamageAll();
		}
    }

	public void DamageAll()
	{
		Collider[] cols = Physics.OverlapSphere(transform.position, damageRadius);
		for(int i = 0; i < cols.Length; i++) {
			GameObject go = cols[i].gameObject;
			if(go.layer == LayerMask.NameToLayer("Structure")) {
				PlayerStructure ps = go.GetComponentInParent<PlayerStructure>();
				ps.ApplyDamage(_ei.DMG);
			} else if(go.layer == LayerMask.NameToLayer("EnergyShield")) {
				// Each shield collider inside the radius applies shieldDamage once more; the hit that
				// empties the shield ends the game.
				if(PlayerManager.ApplyDamage(shieldDamage)) {
					GameManager.GameOver(false, false);
				}
			}
		}
	}

    public void Remove()
    {
        _pool.Despawn(transform);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("PlayerBullet"))
        {
            GameObject other = collision.gameObject;
            BulletController bc = other.GetComponent<BulletController>();
            _ei.curHP -= bc.damage;
            // Example: with HP 3 and bullet damage 2, the first hit leaves 1 and the second leaves
            // -1, which detonates the bomb.
            if (_ei.curHP <= 0)
            {
                Explode(Vector3.zero, false, other);
            }
        }
        else
        {
            Explode(Vector3.zero, false, null);
        }
    }
}
