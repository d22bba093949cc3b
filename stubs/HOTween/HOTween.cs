// Stands in for HOTween's HOTween class: makes tweens on a target's properties and runs them each frame.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween {
	public enum EaseType { Linear }

	public enum LoopType { Restart, Yoyo }

	public static class HOTween {
		static List<Tweener> _tweens = new List<Tweener>();

		static HOTween() {
			Engine.LateFrame += Update;
			Engine.SceneReset += _tweens.Clear;
		}

		public static Tweener To(object target, float duration, TweenParms parms) {
			Tweener tween = new Tweener(target, duration, parms);
			_tweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tweener tween) {
			_tweens.Remove(tween);
		}

		// Completed or killed tweens may leave the list while it is walked, so a copy is walked.
		static void Update() {
			foreach (Tweener tween in _tweens.ToArray()) {
				tween.Update(Time.deltaTime);
			}
		}
	}
}
