// Stands in for DOTween's Tweener: a tween between a getter's start value and an end value.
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
	}
}
