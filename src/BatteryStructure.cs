using UnityEngine;

/// <summary>
/// Holds the base's energy; anything staying in its drainer trigger drains the base.
/// </summary>
public class BatteryStructure : PlayerStructure
{
	public float capacity = 100;
	public float charge;
	public float drainRate = 5;

	/// <summary>
	/// Takes up to amount from the charge and returns what was taken.
	/// </summary>
	public float ConsumeNRG(float amount)
	{
		float taken = Mathf.Min(amount, charge);
		charge -= taken;
		return taken;
	}

	public void Empty()
	{
		charge = 0;
	}

	public void InTrigger()
	{
		BaseManager.SuckEnergy(drainRate);
	}
}
