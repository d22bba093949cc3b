using UnityEngine;

/// <summary>
/// A guided missile. After Fire it turns toward its target while the target is active and flies on
/// straight once it is gone; it hits like a bullet, with its own damage, and despawns after
/// lifetime seconds. Needs a Rigidbody without gravity.
/// </summary>
public class HomingMissile : BulletController
{
    public float speed = 30.0f;
    public float turnSpeed = 180.0f;

    Transform _target;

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
}
