/*
 * Controls a pooled flying drone that turns toward its target every frame and fires on request.
 * StartShot shows the Gun child for chargeTime seconds, then spawns a "DronePlasmaBall" from the
 * "Enemies" pool at the gun, aims it at the camera eye position and hides the gun again. StopShot
 * cancels a charge, and shooting reports whether one is under way.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;

public class ShooterDroneController : FlyingEnemyObjectController
{
    private Transform _target;
    private GameObject _beam;
    private bool _shooting;
    bool _lookAtTarget = true;
    public float chargeTime = 5f;
    public Vector3 blastForce = Vector3.forward * 10f;

    public override void OnSpawned(SpawnPool pool)
    {
        _shooting = false;
        // The gun is reset here as well as in Start, so a reused drone begins each spawn with its
        // gun hidden and no charge running.
        _beam = transform.Find("Gun").gameObject;
        _beam.gameObject.SetActive(false);
        base.OnSpawned(pool);
        // A Transform is stored rather than a position, so Update keeps turning toward it as the
        // player moves.
        FocusOnTarget(PlayerManager.currentPlayerPosition);
    }

    override public void OnDespawned()
    {
        base.OnDespawned();
        _shooting = false;
        _beam.SetActive(false);
        if (GetComponent<Rigidbody>() != null)
        {
            GetComponent<Rigidbody>().Sleep();
        }
    }

    public void Start()
    {
        _shooting = false;
        _beam = transform.Find("Gun").gameObject;
        _beam.gameObject.SetActive(false);
    }

    public void StartShot()
    {
        StartCoroutine("ShootAt");
    }

    IEnumerator ShootAt()
    {
        _shooting = true;
        _beam.SetActive(true);
        yield return new WaitForSeconds(chargeTime);
        Shoot();
        _beam.SetActive(false);
        _shooting = false;
        yield return null;
    }

    public void Shoot()
    {
        SoundManager.PlaySFX("shot_hand_gun", false, 0f, 1f, 1f, transform.position);
        Transform proj = PoolManager.Pools["Enemies"].Spawn("DronePlasmaBall");
        proj.position = _beam.transform.position;
        DroneProjectileController plasmaBall = proj.gameObject.GetComponent<DroneProjectileController>();
        plasmaBall.SetTarget(CardboardCameraBody.eyePos);
    }

    public void StopShot()
    {
        // This stops every coroutine on this behaviour, not only the charge, so the flags are
        // reset by hand.
        StopAllCoroutines();
        _shooting = false;
        _beam.SetActive(false);
    }

    public void FocusOnTarget(Transform target)
    {
        _target = target;
        _lookAtTarget = true;
    }

    public void Update()
    {
        if(_lookAtTarget)
            transform.LookAt(_target);
    }

    public bool shooting
    {
        get { return _shooting; }
    }


    //called by unity animation.
	public void RemoveObj() 
	{
		this.Remove(Time.time);
	}
}
