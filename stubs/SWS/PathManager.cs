// Stands in for Simple Waypoint System's PathManager: a path whose waypoints are its child transforms.
using UnityEngine;

namespace SWS {
	public class PathManager : MonoBehaviour {
		// The children, in order.
		public Transform[] waypoints {
			get {
				Transform[] points = new Transform[transform.childCount];
				for (int i = 0; i < points.Length; i++) {
					points[i] = transform.GetChild(i);
				}
				return points;
			}
		}
	}
}
