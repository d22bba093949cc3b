/*
 * Draws a flat colored rectangle filling its RectTransform and can follow a world object by moving
 * to that object's screen position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TrackingBox : Graphic {
	/// <summary>
	/// Builds one quad from unit corners shifted by the pivot and scaled by the rect size; for
	/// pivot (0.5, 0.5) and a 100×50 rect this gives (-50,-25) to (50,25), added bottom-left,
	/// top-left, top-right, bottom-right.
	/// </summary>
	protected override void OnFillVBO (List<UIVertex> vbo)
	{
		Vector2 corner1 = Vector2.zero;
		Vector2 corner2 = Vector2.zero;
		
		corner1.x = 0f;
		corner1.y = 0f;
		corner2.x = 1f;
		corner2.y = 1f;
		
		corner1.x -= rectTransform.pivot.x;
		corner1.y -= rectTransform.pivot.y;
		corner2.x -= rectTransform.pivot.x;
		corner2.y -= rectTransform.pivot.y;
		
		corner1.x *= rectTransform.rect.width;
		corner1.y *= rectTransform.rect.height;
		corner2.x *= rectTransform.rect.width;
		corner2.y *= rectTransform.rect.height;
		
		vbo.Clear();
		UIVertex vert = UIVertex.simpleVert;

		vert.position = new Vector2(corner1.x, corner1.y);
		vert.color = color;
		vbo.Add(vert);
		
		vert.position = new Vector2(corner1.x, corner2.y);
		vert.color = color;
		vbo.Add(vert);

		vert.position = new Vector2(corner2.x, corner2.y);
		vert.color = color;
		vbo.Add(vert);
		
		vert.position = new Vector2(corner2.x, corner1.y);
		vert.color = color;
		vbo.Add(vert);
	}
	
	private GameObject _trackedObj;

	public bool isTrackableActive {
		get {
			if (_trackedObj == null) return false;

			return (_trackedObj.activeSelf);
		}
	}
	public GameObject trackedObject {
		get { return _trackedObj; }
	}
	public void SetTrackedObject(GameObject obj) {
		_trackedObj = obj;
		UpdateTrackingRect();
	}

	/// <summary>
	/// Needs a tracked object and Camera.main; the result is only refreshed when this is called.
	/// </summary>
	public void UpdateTrackingRect() {
		Vector3 screenPos = Camera.main.WorldToScreenPoint(_trackedObj.transform.position);
		this.rectTransform.position = screenPos;
	}

}
