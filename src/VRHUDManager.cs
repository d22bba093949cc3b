/*
 * Keeps a static list of tracked objects and drives the radar lock-on: adding an object starts
 * lock-on, which stops once the list empties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VRHUDManager : MonoBehaviour {
	public Texture img;

	static ArrayList _trackables;

	void Awake() {
		_singleton = this;
	}

	// Use this for initialization
	void Start () {
		// The list is created here, so TrackObject and RemoveObject need this component to have
		// started.
		_trackables	= new ArrayList();
	}
	
	void OnGUI () {
		while (Cleanup()) {
			//keep going!
		}
		foreach (GameObject tg in _trackables) {
			if (!tg.activeSelf) continue;
			Vector3 screenPos = Camera.main.WorldToScreenPoint(tg.transform.position);
		}
	}

	public static void TrackObject(GameObject obj) {
		_trackables.Add(obj);
		CockpitConsoleRadar.StartLockon();

	}
	public static void RemoveObject(GameObject obj) {
		_trackables.Remove(obj);
		if (_trackables.Count <= 0) {
			CockpitConsoleRadar.StopLockon();
		}
	}

	/// <summary>
	/// Removes at most one inactive entry per call and returns true, so OnGUI's loop rescans from
	/// the start after each removal.
	/// </summary>
	bool Cleanup() {
		for (int i=0;i<_trackables.Count;i++) {
			GameObject tg = (GameObject) _trackables[i];
			if (!tg.activeSelf) {
				_trackables.RemoveAt(i);
				return true;
			}
		}
		if (_trackables.Count <= 0) {
			CockpitConsoleRadar.StopLockon();
		}
		return false;
	}
	public static VRHUDManager _singleton;

}
