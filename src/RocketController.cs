using UnityEngine;
using PathologicalGames;

/// <summary>
/// A fire-and-forget rocket. StartMissile flies it straight to targetPoint; there, or on hitting
/// something first, it damages every EnemyObject within damageRadius, explodes and despawns.
/// Needs a Rigidbody without gravity.
/// </summary>
public class RocketController : MonoBehaviour
{
    public Vector3 targetPoint;
    public float speed = 50.0f;
    public float damage = 10.0f;
    public float damageRadius = 10.0f;

    SpawnPool _pool;
    bool _flying = false;

    public void OnSpawned(SpawnPool pool)
    {
        _pool = pool;
        _flying = false;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Rigidbody>().WakeUp();
    }

    /// <summary>
    /// Set targetPoint and place the rocket first; its course is taken from where it is now.
    /// </summary>
    public void StartMissile()
    {
        transform.LookAt(targetPoint);
        GetComponent<Rigidbody>().velocity = (targetPoint - transform.position).normalized * speed;
        _flying = true;
    }

    void Update()
    {
        // Blasts when the point is less than one frame's flight away.
        if (_flying && Vector3.Distance(transform.position, targetPoint) <= speed * Time.deltaTime)
        {
            Blast();
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (_flying)
        {
            Blast();
        }
    }

    void Blast()
    {
        _flying = false;
        Vector3 force = GetComponent<Rigidbody>().velocity;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        Collider[] cols = Physics.OverlapSphere(transform.position, damageRadius);
        for (int i = 0; i < cols.Length; i++)
        {
            EnemyObject eo = cols[i].gameObject.GetComponent<EnemyObject>();
            if (eo != null)
            {
                eo.ApplyDamage(damage, force);
            }
        }
        Transform t = PoolManager.Pools["Explosions"].Spawn("Explosion");
        t.position = transform.position;
        _pool.Despawn(transform);
    }
}
