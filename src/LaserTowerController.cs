/*
 * Laser tower logic: a trigger script calls LookAtTarget and StartShooting each frame, and
 * ToggleLaserEffect draws the beam from the muzzle, shows the flash and moves the target particles
 * onto the target. Fire is allowed for shootTime seconds, then blocked for coolDownTime,
 * restarting itself through ShootingPeriod, while DamageTarget applies damage once per second
 * whenever fire is allowed. Coroutines are started and stopped by their string names.
 */
using UnityEngine;
using System.Collections;

public class LaserTowerController : MonoBehaviour {
    public GameObject gun;
    public GameObject muzzleFlash;
    public float damage = 2f;
    public GameObject targetParticles;

    public bool canShoot;
    public float shootTime;
    public float coolDownTime;
    private ColorChanger _colorChanger;
    private float _damageMultiplier = 1f;

    public GameObject currentTarget;
    private EnemyObject _eo;
    private bool _isShooting = false;
    private bool _coolingDown;
    private float _dps;
    private LineRenderer line;

    private void Awake() {
        _colorChanger = gameObject.GetComponent<ColorChanger>();

        // Requires a LaserStructure on the same object, or the next step throws.
        LaserStructure ls = gameObject.GetComponent<LaserStructure>();

        int level = 0;

        level = ls.structureLevel;
        _damageMultiplier = 1f;
        // With multiplier 1, damage 2 gives 2 per hit.
        _dps = _damageMultiplier * damage;
    }

    public void OnSpawned() {
        StopShooting(null, true);
        _coolingDown = false;
        // Fetched on spawn; ToggleLaserEffect needs it whenever it draws or hides the beam.
        line = gameObject.GetComponent<LineRenderer>();
        _colorChanger.Reset();
    }

    public void OnDespawned() {
        StopShooting(null, true);
    }

    public void LookAtTarget(Transform target) {

        Quaternion rot = Quaternion.LookRotation(target.position - transform.position);
        Vector3 rotE = rot.eulerAngles;

        rot = Quaternion.LookRotation(target.position - transform.position);
        rotE = rot.eulerAngles;
        // Turns at most 200 degrees per second toward the target, and ends a return still under way.
        StopCoroutine("ReturnToPosition");
        gun.transform.rotation = Quaternion.RotateTowards(gun.transform.rotation, Quaternion.Euler(rotE.x, rotE.y, rotE.z), 200 * Time.deltaTime);

        // Redraws or hides the beam on every call, so cooldown hides it even while a target stays.
        if (canShoot) {
            ToggleLaserEffect(true, target);
        } else {
            ToggleLaserEffect(false);
        }
    }

    /// <summary>
    /// Stops all firing, then turns the gun toward dir at 75 degrees per second.
    /// </summary>
    public void Reset(Vector3 dir) {
        StopShooting(null, true);
        StartCoroutine("ReturnToPosition", dir);
    }

    private IEnumerator ReturnToPosition(Vector3 dir) {

        Quaternion rot = Quaternion.LookRotation(dir);
        Vector3 rotE = rot.eulerAngles;

        var angle = Quaternion.Angle(gun.transform.rotation, rot);

        // Stops once within 1 degree; a 90 degree swing takes about 1.2 s.
        while (angle > 1f) {
            rot = Quaternion.LookRotation(dir);
            rotE = rot.eulerAngles;
            angle = Quaternion.Angle(gun.transform.rotation, rot);
            gun.transform.rotation = Quaternion.RotateTowards(gun.transform.rotation, Quaternion.Euler(rotE.x, rotE.y, rotE.z), 75 * Time.deltaTime);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Damage lands once after each one-second wait while canShoot, so a target leaving sooner takes
    /// none and a cooling tower keeps its target without hurting it.
    /// </summary>
    private IEnumerator DamageTarget() {
        while (currentTarget != null) {
            // A deactivated target forces a stop that clears currentTarget.
            if (!currentTarget.activeSelf) {
                StopShooting(currentTarget, true);
                yield return null;
            }

            yield return new WaitForSeconds(1);

            if (_eo != null && canShoot) {
                _eo.ApplyDamage(_dps, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Ignored while fire is blocked or already running, so the first target is kept until
    /// StopShooting.
    /// </summary>
    public void StartShooting(GameObject target) {
        if (!canShoot) { return; }

        if (_isShooting) { return; }
        currentTarget = target;
        _eo = currentTarget.GetComponent<EnemyObject>();

        _isShooting = true;

        ToggleLaserEffect(true, target.transform);

        StartCoroutine("DamageTarget");
    }

    /// <summary>
    /// With on false or a null target, beam and flash are hidden; targetParticles are only moved,
    /// never toggled.
    /// </summary>
    public void ToggleLaserEffect(bool on, Transform target=null) {
        if (on && target != null) { 
            line.enabled = true;
            line.SetPosition(0, muzzleFlash.transform.position);
            line.SetPosition(1, target.position);
            muzzleFlash.SetActive(true);
            targetParticles.transform.position = target.position;
        } else {
            line.enabled = false;
            muzzleFlash.SetActive(false);
        }
    }

    /// <summary>
    /// Without force, stops only for the current target; with force it always stops but keeps
    /// currentTarget unless it matched.
    /// </summary>
    public void StopShooting(GameObject target, bool force = false) {
        if (!_isShooting) { return; }

        bool shouldStop = force;
        if (currentTarget == target) {
            currentTarget = null;
            _eo = null;
            shouldStop = true;
        }

        if (!shouldStop) { return; }

        StopCoroutine("DamageTarget");
        _isShooting = false;

        ToggleLaserEffect(false, null);
    }

    /// <summary>
    /// Each call starts another period coroutine; the guard in CoolDown stops overlapping cycles
    /// from stacking cooldowns, and a call while cooling down is ignored.
    /// </summary>
    public void ShootingPeriod() {
        if (_coolingDown) { return; }
        canShoot = true;
        _colorChanger.Reset();
        StartCoroutine("CoShootingPeriod");
    }

    private IEnumerator CoShootingPeriod() {
        yield return new WaitForSeconds(shootTime);
        StartCoroutine("CoolDown");
    }

    /// <summary>
    /// Skips when fire is already blocked, so overlapping periods add no second cooldown.
    /// </summary>
    private IEnumerator CoolDown() {
        if (!canShoot) { yield break; }
        _colorChanger.SetColorMaterial(ShaderManager.MaterialColor.Black);
        canShoot = false;
        _coolingDown = true;
        yield return new WaitForSeconds(coolDownTime);
        _coolingDown = false;
        ShootingPeriod();
    }

}
