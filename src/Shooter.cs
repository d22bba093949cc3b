/*
 * Launches player projectiles from pooled objects. The static methods spawn a rocket or a guided
 * missile from the "Missiles" pool, place it at this component's position and start it.
 */
using UnityEngine;
using PathologicalGames;

public class Shooter : MonoBehaviour 
{
    static Shooter _singleton;

	void Awake () 
    {
        // The static fire methods read their launch position from this instance, so an instance
        // must have run Awake before they are called.
        _singleton = this;
	}

    public static void FireRocketAtTarget()
    {
        Transform rokTrans = PoolManager.Pools["Missiles"].Spawn("PlayerMissile");

        // if object not available, return
        if(rokTrans == null)
        {
            // When the pool returns no object, the shot is skipped quietly and no sound plays.
            return;
        }

        RocketController rokC = rokTrans.gameObject.GetComponent<RocketController>();

        // set pos and target
        rokC.targetPoint = TalrarexCrosshair3D.GetReticlePoint();
        rokC.transform.position = _singleton.transform.position;
        // fire and forget
        rokC.StartMissile();

        // play sound
        SoundController.PlayShotSound();
    }


    public static void FireGuidedMissileAtTarget(GameObject target)
    {
        
        Transform missileTransform = PoolManager.Pools["Missiles"].Spawn("GuidedMissile");

        if(missileTransform == null)
        {
            return;
        }

        HomingMissile missile = missileTransform.gameObject.GetComponent<HomingMissile>();

        missile.transform.position = _singleton.transform.position;

        // The missile receives the target's Transform, not a fixed point, and no shot sound is
        // played here.
        missile.Fire(target.transform);
    }
}
