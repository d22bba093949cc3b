/*
 * Boss that begins its arrival from Awake: it plays the arrival sound, activates itself and hands
 * its transform to BossPath for landing. StartDestruction plays the attached audio source.
 */
using UnityEngine;

public class BossController : MonoBehaviour {

	private BossPath _bp;
	public AudioSourcePro asp;

	// Use this for initialization
	void Awake () 
	{
		_bp = gameObject.GetComponent<BossPath>();
		print("boss start");
		StartArrival();
	}

    public void StartArrival()
    {
		SoundManager.PlaySFX("AugmentedFear", false, 0.0f, float.MaxValue, float.MaxValue, new Vector3(), null, SoundDuckingSetting.DoNotDuck, 0.0f, 1f);
		gameObject.SetActive(true);
        _bp.StartLanding(transform);
    }

    public void StartBeam()
    {
    }

	public void StartDestruction()
	{
		asp.Play();
	}
}
