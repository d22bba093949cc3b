using UnityEngine;
using PathologicalGames;

/// <summary>
/// A guided missile. After Fire it turns toward its target while the target is active and flies on
/// straight once it is gone; it hits like a bullet and despawns after lifetime seconds.
/// Needs a Rigidbody without gravity.
/// </summary>
public class HomingMissile : MonoBehaviour
{
    public int damage = 10;
    public float speed = 30.0f;
    public float turnSpeed = 180.0f;
    public float lifetime = 5.0f;

    SpawnPool _pool;
    Transform _target;

    public void OnSpawned(SpawnPool pool)
    {
        _pool = pool;
        _target = null;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Rigidbody>().WakeUp();
        Invoke("Remove", lifetime);
    }

    public void Fire(Transform target)
    {
        _target = target;
        transform.LookAt(_target.position);
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
    }

    void Update()
    {
        if (_target != null && _target.gameObject.activeSelf)
        {
            Quaternion toTarget = Quaternion.LookRotation(_target.position - transform.position);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, toTarget, turnSpeed * Time.deltaTime);
        }
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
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
