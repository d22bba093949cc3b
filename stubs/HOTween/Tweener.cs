// Stands in for HOTween's Tweener: moves its target's properties or fields, by reflection, over time.
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween {
	/// <summary>
	/// HOTween's tweens also offer Play, Pause, Restart and Complete; this stub can only run to its
	/// end or be killed.
	/// </summary>
	public class Tweener {
		object _target;
		float _duration;
		TweenParms _parms;
		object[] _starts;
		bool _killed;
		double _elapsed;

		internal Tweener(object target, float duration, TweenParms parms) {
			_target = target;
			_duration = duration;
			_parms = parms;
		}

		public void Kill() {
			_killed = true;
			HOTween.Remove(this);
		}

		internal void Update(float deltaTime) {
			if (_killed) return;
			if (_starts == null) {
				_starts = new object[_parms.propNames.Count];
				for (int i = 0; i < _starts.Length; i++) {
					_starts[i] = GetValue(_parms.propNames[i]);
				}
			}
			_elapsed += deltaTime;
			bool yoyo = _parms.loopType == LoopType.Yoyo;
			// Summed frame times can fall a hair short of a round end, so it is reached within 1e-5 s.
			if (_parms.loops != -1 && _elapsed >= _duration * _parms.loops - 1e-5) {
				// A yoyo with an even number of loops ends where it started.
				bool back = yoyo && _parms.loops % 2 == 0;
				Apply(back ? 0f : 1f, back);
				Kill();
				if (_parms.onCompleteTarget != null) {
					_parms.onCompleteTarget.SendMessage(_parms.onCompleteMethod, _parms.onCompleteParm);
				}
				return;
			}
			int loop = (int)(_elapsed / _duration);
			float t = (float)((_elapsed - loop * _duration) / _duration);
			bool backward = yoyo && loop % 2 == 1;
			Apply(backward ? 1f - t : t, backward);
		}

		void Apply(float t, bool backward) {
			for (int i = 0; i < _starts.Length; i++) {
				string name = _parms.propNames[i];
				object end = _parms.propValues[i];
				if (end is PlugVector3Path) {
					PlugVector3Path path = (PlugVector3Path)end;
					Vector3 direction;
					SetValue(name, path.GetPoint(t, out direction));
					if (path.orientToPath) {
						((Transform)_target).rotation = Quaternion.LookRotation(backward ? -direction : direction);
					}
				}
				else if (end is Vector3) {
					SetValue(name, Vector3.Lerp((Vector3)_starts[i], (Vector3)end, t));
				}
				else {
					SetValue(name, Color.Lerp((Color)_starts[i], (Color)end, t));
				}
			}
		}

		object GetValue(string name) {
			PropertyInfo property = _target.GetType().GetProperty(name);
			if (property != null) return property.GetValue(_target, null);
			return _target.GetType().GetField(name).GetValue(_target);
		}

		void SetValue(string name, object value) {
			PropertyInfo property = _target.GetType().GetProperty(name);
			if (property != null) {
				property.SetValue(_target, value, null);
			}
			else {
				_target.GetType().GetField(name).SetValue(_target, value);
			}
		}
	}
}
