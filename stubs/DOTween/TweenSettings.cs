// Stands in for DOTween's chained tween settings (extension methods returning the same tween).
namespace DG.Tweening {
	public static class TweenSettings {
		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween {
			tween.onComplete = action;
			return tween;
		}

		public static T SetAutoKill<T>(this T tween, bool autoKillOnCompletion) where T : Tween {
			tween.autoKill = autoKillOnCompletion;
			return tween;
		}

		public static T SetEase<T>(this T tween, Ease ease) where T : Tween {
			tween.ease = ease;
			return tween;
		}

		// A loops value of -1 repeats forever.
		public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween {
			tween.loops = loops;
			tween.loopType = loopType;
			return tween;
		}
	}
}
