// Stands in for HOTween's PlugVector3Path: a position plug that runs along a path's points at even speed.
using UnityEngine;

namespace Holoville.HOTween.Plugins {
	public class PlugVector3Path {
		Vector3[] _points;
		float _length;
		internal bool orientToPath;

		internal PlugVector3Path(Vector3[] points) {
			_points = points;
			for (int i = 0; i < points.Length - 1; i++) {
				_length += Vector3.Distance(points[i], points[i + 1]);
			}
		}

		// The tweened transform also turns to face the way it moves.
		public PlugVector3Path OrientToPath() {
			orientToPath = true;
			return this;
		}

		// The point at a part of the path's length (0 the first point, 1 the last), and the way
		// of the stretch it lies on.
		internal Vector3 GetPoint(float t, out Vector3 direction) {
			float distance = t * _length;
			int i = 0;
			while (i < _points.Length - 2 && distance > Vector3.Distance(_points[i], _points[i + 1])) {
				distance -= Vector3.Distance(_points[i], _points[i + 1]);
				i++;
			}
			direction = _points[i + 1] - _points[i];
			return Vector3.MoveTowards(_points[i], _points[i + 1], distance);
		}
	}
}
