/*
 * Runs a single beam weapon that the rest of the game reaches through static calls. Awake stores
 * this instance and its AudioSourcePro in statics and hides both turrets, so Fire, Stop and
 * isBeaming work only after Awake has run. Fire starts the sound and shows both muzzles, and Stop
 * hides the muzzles and stops the sound. isBeaming reads only the left muzzle's active flag.
 */
using UnityEngine;
public class BeamManager : MonoBehaviour
{
    public GameObject leftTurret;
    public GameObject rightTurret;

    public GameObject muzzleLeft;
    public GameObject muzzleRight;

    private static BeamManager _singleton;

    private static AudioSourcePro _asp;

    private static int _layerMask;

    private static float _dps;


    void Awake()
    {
        _singleton = this;
        _asp = GetComponent<AudioSourcePro>();

        leftTurret.SetActive(false);
        rightTurret.SetActive(false);

        _dps = 1;

        _layerMask = 1 << LayerMask.NameToLayer("Enemy");
        _layerMask |= 1 << LayerMask.NameToLayer("FlyingEnemy");
        _layerMask |= 1 << LayerMask.NameToLayer("EnemyMissile");
    }

    public static void Fire()
    {
        // Checking isPlaying lets Fire be called every frame without restarting the sound from its
        // beginning.
        if (!_asp.isPlaying)
        {
            _asp.Play();
        }

        _singleton.muzzleLeft.SetActive(true);
        _singleton.muzzleRight.SetActive(true);
    }

    public static void Stop()
    {
        _singleton.muzzleLeft.SetActive(false);
        _singleton.muzzleRight.SetActive(false);

        _asp.Stop();
    }

    private bool IsBeaming()
    {
        return muzzleLeft.activeSelf;
    }

    public static bool isBeaming { get { return _singleton.IsBeaming(); } }
}
