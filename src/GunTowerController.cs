/*
 * Drives a gun or laser tower fed by a trigger script: LookAtTarget turns the gun, StartShooting
 * locks one target and starts DamageTarget, StopShooting ends it, and Reset swings the gun back.
 * Fire comes in cycles: ShootingPeriod allows it for shootTime seconds, CoolDown then blocks it
 * for coolDownTime and turns the tower black, and calls ShootingPeriod again, so once started the
 * cycle repeats on its own. Coroutines are started and stopped by name, so those strings must
 * match the method names.
 */
using UnityEngine;
using System.Collections;

public class GunTowerController : MonoBehaviour {
    public GameObject gun;
    public GameObject muzzleFlash;
    public float damage = 2f;
    public bool isLaser;

    public bool canShoot;
    public float shootTime;
    public float coolDownTime;
    private ColorChanger _colorChanger;
    private float _damageMultiplier = 1f;

    public GameObject currentTarget;
    private EnemyObject _eo;
    private int _layerMask;
    private bool _isShooting = false;
    private bool _coolingDown;
    private float _dps;
    private LineRenderer line;

    private void Awake() {
        _colorChanger = gameObject.GetComponent<ColorChanger>();
        // Mask for the Enemy layer, so CastFromTurret hits only enemies.
        _layerMask = 1 << LayerMask.NameToLayer("Enemy");

        GunStructure gs = gameObject.GetComponent<GunStructure>();
        int level = 0;
        // Without a GunStructure, a LaserStructure must be present or this throws.
        if (gs == null) {
            LaserStructure ls = gameObject.GetComponent<LaserStructure>();
            level = ls.structureLevel;
        } else {
            level = gs.structureLevel;
        }
        
        _damageMultiplier = 1f;
        // With multiplier 1, damage 2 gives 2 per hit.
        _dps = _damageMultiplier * damage;

    }

    /// <summary>
    /// On spawn, a forced stop clears firing left from the last use and cooldown is cleared.
    /// </summary>
    public void OnSpawned() {
        StopShooting(null, true);
        _coolingDown = false;

        if (isLaser) {
            // line is fetched only for lasers; for guns it stays null, which LookAtTarget checks
            // before disabling it.
            line = gameObject.GetComponent<LineRenderer>();
            _colorChanger.Reset();
        }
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
        gun.transform.rotation = Quaternion.RotateTowards(gun.transform.rotation, Quaternion.Euler( rotE.x, rotE.y, rotE.z), 200 * Time.deltaTime);

        // For lasers the beam is redrawn each call from muzzle to target while fire is allowed,
        // and hidden otherwise.
        if (isLaser && canShoot) {
            line.enabled = true;
            line.SetPosition(0, muzzleFlash.transform.position);
            line.SetPosition(1, target.transform.position);
        } else if (!canShoot && line != null) {
            line.enabled = false;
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

        // Stops once within 1 degree; a 90 degree swing at 75 degrees per second takes about 1.2
        // s.
        while (angle > 1f) {
            rot = Quaternion.LookRotation(dir);
            rotE = rot.eulerAngles;
            angle = Quaternion.Angle(gun.transform.rotation, rot);
            gun.transform.rotation = Quaternion.RotateTowards(gun.transform.rotation, Quaternion.Euler(rotE.x, rotE.y, rotE.z), 75 * Time.deltaTime);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Deals damage after each one-second wait while canShoot, so a target leaving within the first
    /// second takes none and a cooling tower keeps its target without hurting it.
    /// </summary>
    private IEnumerator DamageTarget() {
        while (currentTarget != null) {
            // A deactivated target forces a stop that clears currentTarget.
            if (!currentTarget.activeSelf) {
                StopShooting(currentTarget, true);
                yield return null;
            }

            yield return new WaitForSeconds(1);

            // The spark sits at the linecast hit point, or at Vector3.zero when the line meets no
            // enemy collider.
            if (_eo != null && canShoot) {
                _eo.ApplyDamage(_dps, Vector3.zero);
             
                // Visual
                Vector3 pos = CastFromTurret(currentTarget);
                FXManager.ImpactSpark(pos);
            }
        }
    }

    /// <summary>
    /// Ignored while fire is blocked or already running, so the first target keeps the tower until
    /// StopShooting; later calls with other colliders change nothing.
    /// </summary>
    public void StartShooting(GameObject target) {
        if (!canShoot) { return; }

        if (_isShooting) { return; }
        currentTarget = target;
        _eo = currentTarget.GetComponent<EnemyObject>();

        _isShooting = true;

        if (isLaser) {
            line.enabled = true;
            line.SetPosition(0, muzzleFlash.transform.position);
            line.SetPosition(1, target.transform.position);
        } else {
            muzzleFlash.SetActive(true);
        }

        StartCoroutine("DamageTarget");
    }

    /// <summary>
    /// Without force, stops only when target is the current one. With force it always stops, but
    /// keeps currentTarget unless it matched.
    /// </summary>
    public void StopShooting(GameObject target, bool force=false) {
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

        if (isLaser) {
            line.enabled = false;
        } else {
            muzzleFlash.SetActive(false);
        }
    }

    /// <summary>
    /// Each call starts another period coroutine, so repeated trigger entries can run overlapping
    /// cycles; a call while cooling down is ignored, so the pause runs its full time.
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

    private IEnumerator CoolDown() {
        // Skips when fire is already blocked, so overlapping periods cannot stack cooldowns.
        if (!canShoot) { yield break; }
        _colorChanger.SetColorMaterial(ShaderManager.MaterialColor.Black);
        canShoot = false;
        _coolingDown = true;
        yield return new WaitForSeconds(coolDownTime);
        _coolingDown = false;
        ShootingPeriod();
    }

    public Vector3 CastFromTurret(GameObject target) {
        RaycastHit hit;

        // Linecast from the gun to the target's position, Enemy layer only.
        if (Physics.Linecast(gun.transform.position, target.transform.position, out hit, _layerMask)) {
            return hit.point;
        }

        return Vector3.zero;
    }

}
