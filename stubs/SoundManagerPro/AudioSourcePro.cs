// Stands in for Sound Manager Pro's AudioSourcePro component: plays nothing, keeps whether it is playing.
using UnityEngine;

public class AudioSourcePro : MonoBehaviour {
	public string clipName;
	public float volume = 1f;

	bool _playing;

	public bool isPlaying {
		get { return _playing; }
	}

	public void Play() {
		_playing = true;
	}

	public void Stop() {
		_playing = false;
	}
}
