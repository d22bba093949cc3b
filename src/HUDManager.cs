/*
 * Keeps one tracking box on the canvas for each tracked object. TrackObject instantiates the box
 * prefab under the canvas and Update refreshes every box after discarding inactive ones. The list
 * is created in Start, so tracking calls need Start to have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUDManager : MonoBehaviour 
{
	static ArrayList _trackables;
	static Canvas _canvas;
	public static HUDManager _singleton;
	public GameObject boxPrefab;
	
	void Awake()
	{
		_singleton = this;
		_canvas = gameObject.GetComponent<Canvas>();
	}
	
	// Use this for initialization
	void Start () {
		_trackables = new ArrayList();
	}
	
	// Update is called once per frame
	void Update () {
		// Cleanup removes at most one inactive box per call and returns right after, so the index
		// never shifts mid-scan; looping repeats until none remain.
		while(Cleanup()) {}
		foreach(TrackingBox box in _trackables) {
			box.UpdateTrackingRect();
		}
	}

	public static void TrackObject(GameObject obj) {
		GameObject boxObj = (GameObject) GameObject.Instantiate(_singleton.boxPrefab);
		TrackingBox box = boxObj.GetComponent<TrackingBox>();
		box.SetTrackedObject(obj);
		box.transform.parent = _canvas.transform;
		_trackables.Add(box);
	}

	public static void RemoveObject(GameObject obj) {
		TrackingBox trackable = FindBox(obj);
		if(trackable != null) {
			_trackables.Remove(trackable);
			Destroy(trackable.gameObject);
		}
	}
	
	/// <summary>
	/// Matches by reference and returns the first box found, or null when none tracks g.
	/// </summary>
	static TrackingBox FindBox(GameObject g) {
		foreach(TrackingBox box in _trackables) {
			if(box.trackedObject == g) {
				return box;
			}
		}
		return null;
	}
	
	bool Cleanup() {
		for(int i=0 ; i < _trackables.Count ; i++) {
			TrackingBox currentTrackingBox = (TrackingBox) _trackables[i];
			if(!currentTrackingBox.isTrackableActive) {
				_trackables.RemoveAt(i);
				Destroy(currentTrackingBox.gameObject);
				return true;
			}
		}
		return false;
	}
}
