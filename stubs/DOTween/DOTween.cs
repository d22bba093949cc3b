// Stands in for DOTween's DOTween class: makes getter/setter tweens and runs them each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T newValue);
	public delegate void TweenCallback();

	public static class DOTween {
		static List<Tween> _tweens = new List<Tween>();

		static DOTween() {
			Engine.LateFrame += Update;
			Engine.SceneReset += _tweens.Clear;
		}

		public static void Init() {
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
			float start = 0f;
			return Add(new Tweener(duration, () => start = getter(), t => setter(Mathf.Lerp(start, endValue, t))));
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) {
			Vector3 start = Vector3.zero;
			return Add(new Tweener(duration, () => start = getter(), t => setter(Vector3.Lerp(start, endValue, t))));
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
			Color start = Color.clear;
			return Add(new Tweener(duration, () => start = getter(), t => setter(Color.Lerp(start, endValue, t))));
		}

		static Tweener Add(Tweener tween) {
			_tweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tween tween) {
			_tweens.Remove(tween);
		}

		// Completed or killed tweens may leave the list while it is walked, so a copy is walked.
		static void Update() {
			foreach (Tween tween in _tweens.ToArray()) {
				tween.Update(Time.deltaTime);
			}
		}
	}
}
