// Stands in for DOTween's Tweener: a tween between a getter's start value and an end value, with its chained settings.
using System;

namespace DG.Tweening {
	public class Tweener : Tween {
		Action _begin;
		Action<float> _apply;

		internal Tweener(float duration, Action begin, Action<float> apply) {
			this.duration = duration;
			_begin = begin;
			_apply = apply;
		}

		internal override void Begin() {
			_begin();
		}

		internal override void Apply(float position) {
			_apply(position);
		}

		// The settings are instance methods, since GunManager chains them without a using of DG.Tweening.
		public Tweener OnComplete(TweenCallback action) {
			onComplete = action;
			return this;
		}

		public Tweener SetAutoKill(bool autoKillOnCompletion) {
			autoKill = autoKillOnCompletion;
			return this;
		}

		public Tweener SetEase(Ease ease) {
			this.ease = ease;
			return this;
		}

		// A loops value of -1 repeats forever.
		public Tweener SetLoops(int loops, LoopType loopType) {
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}
	}
}
