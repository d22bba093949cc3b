/*
 * Drone projectile that recomputes its ball colour every frame as a blend of its starting material
 * colour and endBallColor, weighted by the sine of the frame time. It also spins ballTransform
 * about its local x axis at spinSpeed degrees per second.
 */
using UnityEngine;

public class BallProjectileController : DroneProjectileController 
{
	public Renderer ballRenderer;
	public Renderer haloRenderer;
	public Transform ballTransform;
	public Color endBallColor;
	public Color endHaloColor;
	public float spinSpeed;

	private Color _startColor;
	private Color _workingColor;

	void Awake () 
	{
		// The base Awake looks up the shield layer that the inherited collision check compares
		// against.
		base.Awake();
		_startColor = ballRenderer.material.color;
	}
	
	void Update () 
	{
		float startPercent = Mathf.Sin(Time.deltaTime);
		float endPercent = 1-startPercent;
		_workingColor.r = _startColor.r * startPercent + endBallColor.r * endPercent;
		_workingColor.g = _startColor.g * startPercent + endBallColor.g * endPercent;
		_workingColor.b = _startColor.b * startPercent + endBallColor.b * endPercent;
		ballRenderer.material.color = _workingColor;

		ballTransform.Rotate(spinSpeed * Time.deltaTime, 0, 0);
	}


}
