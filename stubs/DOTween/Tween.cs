// Stands in for DOTween's Tween: timing, loops, ease, completion and kill of one tween.
using System;

namespace DG.Tweening {
	public enum Ease { Linear, OutQuad, InOutExpo }

	public enum LoopType { Restart, Yoyo }

	public abstract class Tween {
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool autoKill = true;
		internal TweenCallback onComplete;

		bool _started;
		bool _complete;
		bool _killed;
		double _elapsed;

		// Reads the start value from the getter.
		internal abstract void Begin();

		// Sets the value at an eased position, 0 the start value, 1 the end value.
		internal abstract void Apply(float position);

		public void Kill() {
			_killed = true;
			DOTween.Remove(this);
		}

		public void Restart() {
			if (_killed) return;
			if (!_started) {
				_started = true;
				Begin();
			}
			_elapsed = 0f;
			_complete = false;
			Apply(0f);
		}

		internal void Update(float deltaTime) {
			if (_killed || _complete) return;
			if (!_started) {
				_started = true;
				Begin();
			}
			_elapsed += deltaTime;
			// Summed frame times can fall a hair short of a round end, so it is reached within 1e-5 s.
			if (loops != -1 && _elapsed >= duration * loops - 1e-5) {
				_complete = true;
				// A yoyo with an even number of loops ends where it started.
				Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
				if (onComplete != null) onComplete();
				if (autoKill) Kill();
				return;
			}
			int loop = (int)(_elapsed / duration);
			float t = (float)((_elapsed - loop * duration) / duration);
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
			Apply(Evaluate(t));
		}

		float Evaluate(float t) {
			switch (ease) {
			case Ease.Linear:
				return t;
			case Ease.InOutExpo:
				if (t <= 0f) return 0f;
				if (t >= 1f) return 1f;
				if (t < 0.5f) return 0.5f * (float)Math.Pow(2, 20 * t - 10);
				return 0.5f * (2f - (float)Math.Pow(2, -20 * t + 10));
			default:
				return 1f - (1f - t) * (1f - t);
			}
		}
	}
}
