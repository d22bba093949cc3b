/*
 * Turns per-frame input into turret weapon actions while a battle is in progress.
 * TurretInputAction subscribes to InputManager's update event. Depending on the weapon, it handles
 * weapon switching by swipe or by a loud microphone level, fires the gun on a tap, and handles the
 * lock-on missile through holding and releasing a touch. In Cardboard mode, Update runs the
 * missile lock-on every frame and fires on a tap. Lock-ons are collected in ProjectorGUI and then
 * released as one guided missile per tracked target.
 */
using UnityEngine;

public class PlayerTurretInput : MonoBehaviour
{
    float _shotTimestamp = 0f;
    float _shotDelay = 0.5f;

    GunTarget _gt;

    int _layerMask;

    float switchTimestamp;

    bool _hadTouch = false;

    // Use this for initialization
    void Awake () 
    {
        _gt = GameObject.Find("TalrarexCrosshair2D").GetComponent<GunTarget>();
         // Builds a bitmask of the EnemyMissile, Enemy and FlyingEnemy layers, so the reticle
         // raycast only hits those.
         _layerMask = 1 << LayerMask.NameToLayer("EnemyMissile");
         _layerMask |= 1 << LayerMask.NameToLayer("Enemy");
         _layerMask |= 1 << LayerMask.NameToLayer("FlyingEnemy");

        // This subscription to a static event has to be removed in OnDestroy. Otherwise the event
        // keeps calling into a destroyed component.
        InputManager.updateInputAction += TurretInputAction;
    }

    void TurretInputAction()
    {
        // ignore other input if in active gameplay
        if(GameManager.mode != GameManager.GameMode.Gameplay || GameManager.phase != GameManager.GamePhase.Battle)
        {
            return;
        }

        // check for taps and launch attack
        if(InputManager.swipeLeft || InputManager.swipeRight || (GameManager.micOn && MicInput.MicLoudness >= .7f && Time.time - switchTimestamp >= .25f))
        {
            PlayerManager.ToggleWeapon();
            ProjectorGUI.UntrackAll();
            switchTimestamp = Time.time;
        }
        else if(InputManager.tap && (PlayerManager.curWeapon != PlayerManager.WeaponType.Missile))
        {
            if(PlayerManager.CanFire())
            {
                GunManager.FireGun();
            }
        }
        else if(InputManager.touchDone || (_hadTouch && !InputManager.touchDown))
        {
            _hadTouch = false;

            if(PlayerManager.curWeapon == PlayerManager.WeaponType.Beam)
            {
                BeamManager.Stop();
            }
            else if(PlayerManager.curWeapon == PlayerManager.WeaponType.Missile)
            {
                FireLockOnMissile();
            }
        }
        else if(InputManager.touchDown)
        {
            // Holding a touch with the missile weapon keeps adding targets under the reticle on
            // each update.
            _hadTouch = true;
            if(PlayerManager.curWeapon == PlayerManager.WeaponType.Missile)
            {
                RunLockOnLogic();
            }
        }
        
    }

    public void Update()
    {
        // Like the input action, nothing happens while paused or outside the battle.
        if(GameManager.paused || GameManager.mode != GameManager.GameMode.Gameplay || GameManager.phase != GameManager.GamePhase.Battle)
        {
            return;
        }

        if(GameManager.isCardboard)
        {
            if(PlayerManager.curWeapon == PlayerManager.WeaponType.Missile)
            {
                if(InputManager.tap)
                {
                    FireLockOnMissile();
                    ProjectorGUI.UntrackAll();
                }
                else
                {
                    RunLockOnLogic();
                }
            }
        }
    }

    /// <summary>
    /// Returns null if the crosshair safety is on or the lock-on limit is already reached.
    /// Otherwise it returns whatever the reticle raycast hits on the enemy layers, which may also
    /// be null.
    /// </summary>
    GameObject TraceLockOn()
    {
        if(TalrarexCrosshair3D.safety)
        {
            return null;
        }

        if(ProjectorGUI.numTracked >= PlayerManager.maxLockons)
        {
            return null;
        }
        
        Vector3 castHitPoint;

        GameObject tgt = TalrarexCrosshair3D.CastFromReticle(_layerMask,out castHitPoint, false);

        
        return tgt;
    }

    void OnDestroy()
    {
        InputManager.updateInputAction -= TurretInputAction;
    }

    public void RunLockOnLogic()
    {
        if(PlayerManager.curWeapon == PlayerManager.WeaponType.Missile)
        {
            GameObject obj = TraceLockOn();
            if(obj != null && !obj.CompareTag("Notrack"))
            {
                float dist = (CardboardCameraBody.leftEyePos.position - obj.transform.position).sqrMagnitude;
                // The squared distance must be at least 400, so targets closer than 20 units to
                // the left eye are not locked.
                if(dist >= 400f)
                {
                    ProjectorGUI.TrackObject(obj);
                }
            }
        }
    }
    
    public void FireLockOnMissile()
    {
        if(!PlayerManager.CanShoot())
        {
            return;
        }

        // Each tracked target gets its own missile, its own ShotFired call and an ammo display
        // update. The CanShoot check happens only once, before the whole volley.
        if(ProjectorGUI.numTracked > 0)
        {
            GameObject [] trackedObjects = ProjectorGUI.GetTrackedTargets();
            if (trackedObjects != null)
            {
                foreach (GameObject trackedObject in trackedObjects)
                {
                    ProjectorGUI.TintTrackable(trackedObject);
                    Shooter.FireGuidedMissileAtTarget(trackedObject);
                    PlayerManager.ShotFired();
                    _gt.UpdateAmmoCount();
                }
            }
        }
    }
}
