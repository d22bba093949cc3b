using UnityEngine;

namespace SWS
{
	/// <summary>
	/// Moves its object along the waypoints of pathContainer at speed, from the first to the last,
	/// facing each leg as it starts it. Reaching waypoint i sends messages[i] to the object; an empty
	/// entry sends nothing.
	/// </summary>
	public class splineMoveMessagesD : MonoBehaviour
	{
		public PathManager pathContainer;
		public float speed = 15;
		public string[] messages;

		private PathManager _cachedPath;
		private Vector3[] _points;
		private int _nextPoint;
		private bool _moving = false;

		/// <summary>
		/// Keeps the waypoint positions of pathContainer; StartMove builds them again only for a
		/// different path.
		/// </summary>
		public void CacheTween()
		{
			_points = new Vector3[pathContainer.waypoints.Length];
			for(int i = 0; i < _points.Length; i++) {
				_points[i] = pathContainer.waypoints[i].position;
			}
			_cachedPath = pathContainer;
		}

		public void StartMove()
		{
			if(_cachedPath != pathContainer) {
				CacheTween();
			}
			transform.position = _points[0];
			_nextPoint = 0;
			_moving = true;
			ReachPoint();
		}

		public void Stop()
		{
			_moving = false;
		}

		public Vector3 GetWaypointVelocity()
		{
			if(_moving == false) {
				return Vector3.zero;
			}
			return (_points[_nextPoint] - transform.position).normalized * speed;
		}

		void Update()
		{
			if(_moving == false) {
				return;
			}
			transform.position = Vector3.MoveTowards(transform.position, _points[_nextPoint], speed * Time.deltaTime);
			if(transform.position == _points[_nextPoint]) {
				ReachPoint();
			}
		}

		/// <summary>
		/// The message goes out after the next leg is set up, so a receiver that stops or removes the
		/// object has the last word.
		/// </summary>
		private void ReachPoint()
		{
			int reached = _nextPoint;
			_nextPoint++;
			if(_nextPoint >= _points.Length) {
				_moving = false;
			} else {
				transform.LookAt(_points[_nextPoint]);
			}
			if(messages != null && reached < messages.Length && !string.IsNullOrEmpty(messages[reached])) {
				gameObject.SendMessage(messages[reached], SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
