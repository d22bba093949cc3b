/*
 * Tweens a transform along the HOPath on the same object with HOTween, using the inspector's
 * duration, ease and loop type; with autoStart the object moves itself once.
 */
using UnityEngine;
using Holoville.HOTween;

public class HOPathBasic : MonoBehaviour {
	
	public int duration;
	public EaseType ease;
	public LoopType loop;

	public bool autoStart;
	// Use this for initialization
	void Start () {
		if (autoStart) {
			AttachObject (this.transform, 1);
		}
	}

	public void AttachObject(Transform obj, int loops=-1) {
		HOTween.To (obj, duration, new TweenParms ().Prop ("position", GetComponent<Holoville.HOTween.Path.HOPath> ().MakePlugVector3Path ().OrientToPath ()).Loops (loops, loop).Ease (ease)
				.OnComplete (obj.gameObject, "Remove", Time.time));
	}

}
