/*
 * Keeps one ProjectedTrackerBox per tracked object, spawned from and despawned to the "HUD" pool.
 * TrackObject starts the radar lock-on, and UntrackObject or UntrackAll stops it once the list is
 * empty. A coroutine despawns boxes that went inactive every half second. The list is created in
 * Start; UntrackObject and the finders return early before that, but the other methods need Start
 * to have run.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ProjectorGUI : MonoBehaviour 
{
	private static ArrayList _trackables;
	public static ProjectorGUI _singleton;
	private static SpawnPool _pool;
	void Awake()
	{
		_singleton = this;
	}
	// Use this for initialization
	void Start () 
	{
		_trackables = new ArrayList();
		_pool = PoolManager.Pools["HUD"];
		StartCoroutine(CleanRoutine());
	}

	IEnumerator CleanRoutine()
	{
		while (true)
		{
			// Cleanup removes at most one box per call and returns true when it did. The inner
			// loop therefore repeats until a pass finds nothing to remove, and no pass keeps
			// indexing after a RemoveAt.
			yield return new WaitForSeconds(0.5f);
			while(Cleanup())
			{

			}
		}
	}

	public static void TrackObject(GameObject obj)
	{
		//create our hud box
		if (FindTrackedObject(obj) >= 0)
			return;

		GameObject tracker = _pool.Spawn ("ProjectedHUDBox").gameObject;
		ProjectedTrackerBox trackerBox = tracker.GetComponent<ProjectedTrackerBox>();
		trackerBox.ResetColor();
		trackerBox.TrackThis(obj);
		_trackables.Add(trackerBox);
		
		CockpitConsoleRadar.StartLockon();
	}

	/// <summary>
	/// Matches obj against the tracker box objects themselves and the tracked targets.
	/// </summary>
	public static void UntrackObject(GameObject obj)
	{
		if (_trackables == null)
			return;

		foreach (ProjectedTrackerBox t in _trackables)
		{
			// Matching the box itself lets a box untrack itself from its own Update.
			if (t.gameObject == obj || t.trackedObject == obj)
			{
				_pool.Despawn(t.transform);
				_trackables.Remove(t);
				// Leaving the loop right after Remove keeps the foreach from running over a
				// changed list, and only the first match is removed.
				break;
			}
		}


		// Lock-on also stops when the list is empty and nothing matched.
		if (_trackables.Count <= 0)
		{
			CockpitConsoleRadar.StopLockon();
		}
	}

	/// <summary>
	/// Returns the object's position in the list, or -1 when it is absent or the list is missing or
	/// empty.
	/// </summary>
	public static int FindTrackedObject(GameObject g)
	{
		if (_trackables == null)
			return -1;

		if (_trackables.Count == 0)
			return -1;

		int s = 0;
		foreach (ProjectedTrackerBox trackMe in _trackables)
		{
			if (trackMe.trackedObject == g)
				return s;

			s++;
		}

		return -1;
	}

	public static ProjectedTrackerBox FindTrackedObjectBox(GameObject g)
	{
		if (_trackables == null)
			return null;

		if (_trackables.Count == 0)
			return null;
		
		foreach (ProjectedTrackerBox trackMe in _trackables)
		{
			if (trackMe.trackedObject == g)
				return trackMe;
		}
		
		return null;
	}

	/// <summary>
	/// Unlike UntrackObject, this leaves the radar lock-on as it is.
	/// </summary>
	public static void RemoveObject(ProjectedTrackerBox obj)
	{
		_pool.Despawn(obj.transform);
		_trackables.Remove(obj);
	}

	private bool Cleanup()
	{
		
		for (int x = 0;x < _trackables.Count;++x)
		{
			ProjectedTrackerBox theTracker = (ProjectedTrackerBox)_trackables[x];
			if (!theTracker.gameObject.activeSelf)
			{
				_pool.Despawn(theTracker.gameObject.transform);
				_trackables.RemoveAt(x);
				return true;
			}

		}

		return false;
	}

	public static void UntrackAll()
	{
		for (int x = 0;x < _trackables.Count;++x)
		{
			ProjectedTrackerBox theTracker = (ProjectedTrackerBox)_trackables[x];
			_pool.Despawn(theTracker.gameObject.transform);
		}

		_trackables.Clear();
		CockpitConsoleRadar.StopLockon();
	}

	/// <summary>
	/// Returns null, not an empty array, when nothing is tracked.
	/// </summary>
	public static GameObject[] GetTrackedTargets()
	{
		if (_trackables == null)
			return null;

		if (_trackables.Count == 0)
			return null;

		GameObject[] targets = new GameObject[_trackables.Count];

		int x = 0;
		foreach (ProjectedTrackerBox trackMe in _trackables)
		{
			targets[x++] = trackMe.trackedObject;
		}

		return targets;
	}



	public static void TintTrackable(GameObject o)
	{
		ProjectedTrackerBox b = ProjectorGUI.FindTrackedObjectBox(o);
		if (b == null)
			return;
		
		// Untracked objects are ignored.
		b.Tint(Color.yellow);
	}

	public static int numTracked
	{
		get
		{
			return _trackables.Count;
		}
	}
}
