/*
 * Drives a pair of guns that fire alternately. For each of the two barrels, Start builds a
 * reusable recoil tween that pulls the barrel back along local z and returns it. It also looks up
 * each barrel's AudioSourcePro and zeroes both flash emission rates, so barrels, muzzles and
 * flashes each need at least two entries. FireGun uses the instance stored by Awake and calls
 * FireBarrel, which enforces the shot delay and switches guns. FireGun then spawns a Bullet from
 * the Missiles pool at the chosen muzzle and sends it along that muzzle's forward.
 */
using UnityEngine;

public class GunManager : MonoBehaviour
{
    public float shotSpeed = 10.0f;
    public float shotsDelay = 0.5f;

    public GameObject[] barrels;
    public GameObject[] muzzles;
    public ParticleSystem[] flashes;

    private AudioSourcePro[] _audioSources;

    private int _curGun = 0;

    private DG.Tweening.Tweener[] _tweens;

    private static GunManager _singleton;

    private AudioSourcePro asp;

    public void Awake()
    {
        _singleton = this;
    }

    public void Start()
    {
        _tweens = new DG.Tweening.Tweener[2];
        _audioSources = new AudioSourcePro[2];
        
        Vector3 retPos = barrels[0].transform.localPosition;
        // Barrel 0 recoils 1 unit back along local z, and barrel 1 recoils 2 units.
        retPos.z -= 1;
        // Each recoil takes a quarter of shotsDelay one way, and the two-loop yoyo brings the
        // barrel back. With the default 0.5 s, the barrel returns after 0.25 s, before the next
        // shot is allowed. SetAutoKill(false) keeps the tween alive so FireBarrel can Restart it.
        _tweens[0] = DG.Tweening.DOTween.To(() =>
        {
            return barrels[0].transform.localPosition;
        },
        x =>
        {
            barrels[0].transform.localPosition = x;
        },
        retPos, shotsDelay / 4f)
        .SetAutoKill(false)
        .SetEase(DG.Tweening.Ease.InOutExpo)
        .SetLoops(2, DG.Tweening.LoopType.Yoyo);
        _audioSources[0] = barrels[0].GetComponent<AudioSourcePro>();
        
        retPos = barrels[1].transform.localPosition;
        retPos.z -= 2;
        _tweens[1] = DG.Tweening.DOTween.To(() =>
        {
            return barrels[1].transform.localPosition;
        },
        x =>
        {
            barrels[1].transform.localPosition = x;
        },
        retPos, shotsDelay / 4f)
        .SetAutoKill(false)
        .SetEase(DG.Tweening.Ease.InOutExpo)
        .SetLoops(2, DG.Tweening.LoopType.Yoyo);
        _audioSources[1] = barrels[1].GetComponent<AudioSourcePro>();


        flashes[0].emissionRate = 0;
        flashes[1].emissionRate = 0;
    }

    private float _shotTimestamp = 0;

    /// <summary>
    /// Fires the barrel.
    /// </summary>
    /// <returns>The barrel.</returns>
    /// <param name="fired">If set to <c>true</c> this barrel has been fired.</param>
    public Transform FireBarrel(out bool fired)
    {
        fired = false;

        Transform t = muzzles[_curGun].transform;
        // If the last shot was too recent, nothing fires, fired stays false and the current muzzle
        // is returned anyway. For example, with shotsDelay 0.5 and the last shot at 3.0 s, a call
        // at 3.4 s is refused and a call at 3.5 s fires.
        if (Time.time - _shotTimestamp < shotsDelay)
        {
            return t;
        }
        _shotTimestamp = Time.time;

        // The gun switches before firing, so shots alternate between gun 1 and gun 0. Because
        // _curGun starts at 0, the first shot comes from gun 1.
        _curGun++;
        _curGun %= 2;

        //? Restart the recoil of the gun, cycling to the other gun.
        _tweens[_curGun].Restart();

        flashes[_curGun].Play();
        
        //? This shows the muzzle flash, then hides it again.
        if (_curGun == 0)
        {
            // Invoke looks the method up by name, so these strings must match StopFlash0 and
            // StopFlash1.
            Invoke("StopFlash0", 0.1f);
        }
        else
        {
            Invoke("StopFlash1", 0.1f);
        }

        t = muzzles[_curGun].transform;
        
        _audioSources[_curGun].Play();

        fired = true;

        return t;
    }

    public static void FireGun()
    {
        bool fired = false;
        Transform barrel = _singleton.FireBarrel(out fired);

        if (!fired)
            return;

        // If the pool returns null, no bullet appears for this shot, although the recoil, flash
        // and sound have already played.
        Transform t = PathologicalGames.PoolManager.Pools["Missiles"].Spawn("Bullet");

        if (t == null)
        {
            return;
        }
        t.position = barrel.position;

        // The spawned bullet must have a Rigidbody. It moves at shotSpeed units per second along
        // the muzzle's forward.
        t.gameObject.GetComponent<Rigidbody>().velocity = barrel.forward * _singleton.shotSpeed;
    }

    private void StopFlash0()
    {
        flashes[0].Stop();
    }

    private void StopFlash1()
    {
        flashes[1].Stop();
    }
}
