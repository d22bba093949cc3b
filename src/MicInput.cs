using UnityEngine;

/// <summary>
/// Records the first microphone in a loop and publishes its peak level each frame in MicLoudness.
/// </summary>
public class MicInput : MonoBehaviour
{
	static MicInput _singleton;

	string _device;

	// our currently recording clip
	AudioClip _clipRecord = new AudioClip();

	// maximum length of the sample
	int _sampleWindow = 128;

    private bool _micOn;

    bool _isInitialized;

    void Awake() 
    {
        _singleton = this;
        _micOn = false;

        InitMic();
    }

    private void InitMic() 
    {
        if(_device == null)
        {
            // With no microphone the device stays null, so the mic is not started and _micOn stays
            // false.
            if(Microphone.devices.Length == 0)
            {
                return;
            }
            _device = Microphone.devices[0];
        }

        // A 999 second clip looping at 44100 Hz, which keeps the ring buffer from running out.
        _clipRecord = Microphone.Start(_device, true, 999, 44100);

        _micOn = true;
    }

    private void StopMicrophone ()
    {
        _micOn = false;
        Microphone.End(_device);
    }
	
	float LevelMax()
	{
		float levelMax = 0f;
		float[] waveData = new float[_sampleWindow];
		// Reads the last 128 samples behind the write head; before there are enough samples the
		// result is 0.
		int micPosition = Microphone.GetPosition(null)-(_sampleWindow+1); // null means the first microphone
		if (micPosition < 0) {return 0;}
		_clipRecord.GetData(waveData, micPosition);
		// Getting a peak on the last 128 samples
		for (int i = 0; i < _sampleWindow; i++) {
			// Squared sample, so it is always 0 or more; a full-scale sample of 1 gives 1 and a
			// sample of 0.5 gives 0.25.
			float wavePeak = waveData[i] * waveData[i];
			if (levelMax < wavePeak) {
				levelMax = wavePeak;
			}
		}
		return levelMax;
	}

    public static float MicLoudness;

    void Update()
	{
        MicLoudness = LevelMax();
	}


	public static void StartMic()
	{
		_singleton.InitMic();
        _singleton._isInitialized = true;
	}

    // make sure we stop recording if game quits while this is active
    void OnDisable()
    {
        StopMicrophone();
    }

    void OnDestroy()
    {
        StopMicrophone();
    }

    void OnApplicationFocus( bool focus )
    {
        // Focus changes only matter with a microphone; losing focus stops recording, and
        // regaining focus restarts it.
        if(_device == null)
        {
            return;
        }

        if(focus && !_isInitialized)
        {
            InitMic();
            _isInitialized = true;
        }

        if(!focus )
        {
            StopMicrophone();
            _isInitialized = false;
        }
    }

}
