// Stands in for Sound Manager Pro's SoundManager: plays nothing, but calls a clip's end callback when it would end.
using System.Collections.Generic;
using UnityEngine;

public delegate void SfxEndCallback();

public enum SoundDuckingSetting { DoNotDuck }

public static class SoundManager {
	// Every clip lasts one second.
	const float ClipLength = 1f;

	class PendingEnd {
		public double timeLeft;
		public SfxEndCallback callback;
	}

	static List<PendingEnd> _pending = new List<PendingEnd>();

	// The volume last set, 1 at each scene load.
	public static float volume { get; private set; }

	static SoundManager() {
		volume = 1f;
		Engine.LateFrame += Update;
		Engine.SceneReset += Reset;
	}

	// A looping clip never ends, so its callback is never called.
	public static void PlaySFX(string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3), SfxEndCallback runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f) {
		if (looping || runOnEndFunction == null) return;
		PendingEnd end = new PendingEnd();
		end.timeLeft = delay + ClipLength;
		end.callback = runOnEndFunction;
		_pending.Add(end);
	}

	public static void SetVolume(float setVolume) {
		volume = setVolume;
	}

	static void Reset() {
		_pending.Clear();
		volume = 1f;
	}

	// Game time, so clips stand while timeScale is 0. Summed frame times can fall a hair short of a
	// round end, so it is reached within 1e-5 s. A callback may play another clip.
	static void Update() {
		foreach (PendingEnd end in _pending.ToArray()) {
			end.timeLeft -= Time.deltaTime;
			if (end.timeLeft <= 1e-5) {
				_pending.Remove(end);
				end.callback();
			}
		}
	}
}
