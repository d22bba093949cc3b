// Stands in for HOTween's TweenParms: the properties, loops, ease and completion message of a tween.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween {
	public class TweenParms {
		internal List<string> propNames = new List<string>();
		internal List<object> propValues = new List<object>();
		internal int loops = 1;
		internal LoopType loopType;
		internal GameObject onCompleteTarget;
		internal string onCompleteMethod;
		internal object onCompleteParm;

		// The end value is a Vector3 or a Color, or a path plug for "position".
		public TweenParms Prop(string propName, object endValue) {
			propNames.Add(propName);
			propValues.Add(endValue);
			return this;
		}

		// A loops value of -1 repeats forever.
		public TweenParms Loops(int loops, LoopType loopType) {
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		// Every ease here is linear.
		public TweenParms Ease(EaseType easeType) {
			return this;
		}

		// The method is sent to the object with the parameter when the tween completes.
		public TweenParms OnComplete(GameObject target, string methodName, object parm) {
			onCompleteTarget = target;
			onCompleteMethod = methodName;
			onCompleteParm = parm;
			return this;
		}
	}
}
