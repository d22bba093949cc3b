using UnityEngine;
using System.Collections;

//Should be attatched to to smoketrail that behaves differently if the projectile is moving --i.e. the Enemy missile
public class ConfigurableSmoketrail : MonoBehaviour
{
    public ParticleSystem stationarySmokeParticles;
    public ParticleSystem movingSmokeParticles;
    public TrailRenderer fireTrail;
    public GameObject glow;
    public ParticleSystem sparkParticles;
    public bool checkForStationary;
    public float detail;
    public int updateFrequency = 10;
    private float _updateTime;
    private float _startingStationarySmokeParticleEmissionRate;
    private float _startingMovingSmokeParticleEmissionRate;
    private float _startingSparkParticleEmissionRate;
    private Vector3 _lastPosition;
    private bool _moving;
    private bool _stationary;

    public void Awake()
    {
        // Despite the name, updateFrequency gives 60 divided by it seconds between updates: 10
        // gives 6 s; zero would make the interval infinite.
        _updateTime = 60f/updateFrequency;
    }

    public void Start()
    {
        // Base rates are captured once, so detail scales from the original rates rather than
        // compounding.
        _startingMovingSmokeParticleEmissionRate = movingSmokeParticles.emissionRate;
        _startingSparkParticleEmissionRate = sparkParticles.emissionRate;
        _startingStationarySmokeParticleEmissionRate = stationarySmokeParticles.emissionRate;
    }

    // Started on every enable, since OnDisable stops it when a pooled projectile is despawned.
    public void OnEnable()
    {
        StartCoroutine("UpdateEffect");
    }

    public void OnDisable()
    {
        StopAllCoroutines();
    }

    //Periodically adjust the detail (emission rate) of the particle effect
    public IEnumerator UpdateEffect()
    {

        while (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(_updateTime);
            if (checkForStationary)
            {
                // Exact comparison, so any movement at all between updates counts as moving.
                if (_lastPosition == transform.position)
                {
                    this.Stationary = true;
                }
                else
                {
                    this.Stationary = false;
                }
                _lastPosition = transform.position;
            }
            // detail defaults to 0, which turns off all emission until it is set.
            movingSmokeParticles.emissionRate = detail * _startingMovingSmokeParticleEmissionRate;
            stationarySmokeParticles.emissionRate = detail * _startingStationarySmokeParticleEmissionRate;
            sparkParticles.emissionRate = detail * _startingSparkParticleEmissionRate;
        }
    }
    public bool Stationary
    {   //If the object is stationary use the particle system for a statiomary object
        get
        {
            return _stationary;
        }
        set
        {
            // Emission is switched only when the state changes.
            if (value && !_stationary)
            {
                stationarySmokeParticles.enableEmission = true;
                movingSmokeParticles.enableEmission = false;
            }
            if (!value && _stationary)
            {
                stationarySmokeParticles.enableEmission = false;
                movingSmokeParticles.enableEmission = true;
            }
            _stationary = value;
        }
    }
}
