// Stands in for HOTween's HOPath component: a path through its child transforms, in order.
using UnityEngine;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween.Path {
	public class HOPath : MonoBehaviour {
		// The path's points are the children's world positions now.
		public PlugVector3Path MakePlugVector3Path() {
			Vector3[] points = new Vector3[transform.childCount];
			for (int i = 0; i < points.Length; i++) {
				points[i] = transform.GetChild(i).position;
			}
			return new PlugVector3Path(points);
		}
	}
}
