using UnityEngine;
using PathologicalGames;

/// <summary>
/// The gun's bullet. GunManager sets its velocity; it damages an EnemyObject it hits and despawns
/// on any collision or after lifetime seconds.
/// </summary>
public class BulletController : MonoBehaviour
{
    public int damage = 5;
    public float lifetime = 5.0f;

    SpawnPool _pool;

    public void OnSpawned(SpawnPool pool)
    {
        _pool = pool;
        Invoke("Remove", lifetime);
    }

    public void Remove()
    {
        // A second collision in the same step must not despawn it twice.
        if (gameObject.activeSelf == false)
        {
            return;
        }
        _pool.Despawn(transform);
    }

    public void OnDespawned()
    {
        CancelInvoke("Remove");
    }

    public void OnCollisionEnter(Collision collision)
    {
        EnemyObject eo = collision.gameObject.GetComponent<EnemyObject>();
        if (eo != null)
        {
            eo.ApplyDamage(damage, GetComponent<Rigidbody>().velocity);
            FXManager.ImpactSpark(transform.position);
        }
        Remove();
    }
}
