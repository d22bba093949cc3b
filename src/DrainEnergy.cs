/*
 * Draws drainSpeed of base energy every physics step a collider stays in the trigger, until
 * StopDraining; spawning re-enables it.
 */
using UnityEngine;

public class DrainEnergy : MonoBehaviour {
	public float drainSpeed = 1.0f;
	public bool canDrain = true;

	public void OnSpawned()
	{
		canDrain = true;
	}

	void OnTriggerStay(Collider other) 
	{
		if(canDrain) {
			BaseManager.SuckEnergy(drainSpeed);
		}
	}

	public void StopDraining()
	{
		print("stop draining");
		canDrain = false;
	}
}
