/*
 * A pooled HUD marker that follows one object. Each frame it casts a line from the object to each
 * eye and places that eye's reticule where the line meets the HUDPlane layer, turned toward the
 * eye. TrackThis must come before the first Update, which reads the tracked object. When that
 * object goes inactive, the marker asks ProjectorGUI to untrack it, which despawns this box.
 */
using UnityEngine;

public class ProjectedTrackerBox : MonoBehaviour
{
	private GameObject _trackedObject;
	public GameObject leftReticule;
	public GameObject rightReticule;
	private Renderer _objRenderer;
	private int _layerMask;
	private Color _defaultColor;
	void Awake()
	{
		// A mask holding only the HUDPlane layer, so the linecast ignores every other collider.
		_layerMask = 1 << LayerMask.NameToLayer("HUDPlane");
		// Captured once so that ResetColor can undo a Tint when the pooled box is reused.
		_defaultColor = leftReticule.GetComponent<Renderer>().material.color;
	}

	void OnSpawned()
	{
		
	}

	void Update ()
	{
		if (!_trackedObject.activeSelf)
		{
			RemoveReticule();
			return;
		}
		// The right eye is placed only if the left eye hit, and hidden when it misses. A left-eye
		// miss hides both reticules.
		if(PlaceReticule(leftReticule, CardboardCameraBody.leftEyePos.position))
		{
			if(!PlaceReticule(rightReticule, CardboardCameraBody.rightEyePos.position)) rightReticule.SetActive(false);
		}else{
			DisableReticule();
		}
	}
	
	private void RemoveReticule()
	{
		ProjectorGUI.UntrackObject(gameObject);
	}

	private void DisableReticule()
	{
		leftReticule.SetActive(false);
		rightReticule.SetActive(false);
	}

	private void EnableReticule()
	{
		leftReticule.SetActive(true);
		rightReticule.SetActive(true);
	}

	private bool PlaceReticule(GameObject reticule, Vector3 eyePos)
	{
		RaycastHit hit;
		GameObject otherObj = null;
		// When nothing on the HUD layer lies between the object and the eye, the method returns
		// false and does not touch the reticule.
		if (Physics.Linecast(_trackedObject.transform.position, eyePos, out hit, _layerMask))
		{
			otherObj = hit.collider.gameObject;
		}

		if (otherObj != null)
		{
			

				reticule.SetActive(true);
				reticule.transform.position = hit.point;
				reticule.transform.LookAt(eyePos);

			return true;
		}
		return false;

	}

	public void Tint(Color c)
	{
		leftReticule.GetComponent<Renderer>().material.color = c;
		rightReticule.GetComponent<Renderer>().material.color = c;
	}

	public void ResetColor()
	{
		Tint(_defaultColor);
	}

	public void TrackThis(GameObject obj)
	{
		_trackedObject = obj;
		_objRenderer = _trackedObject.GetComponentInChildren<Renderer>();
	}

	public GameObject trackedObject
	{
		get
		{
			return _trackedObject;
		}
	}

	public Renderer objRenderer
	{
		get
		{
			return _objRenderer;
		}
	}
}
