/*
 * Writes the shield value onto a cockpit TextMesh through a static instance set in Awake.
 */
using UnityEngine;

/// <summary>
/// The cockpit shield display.
/// </summary>
public class CockpitConsoleShield : MonoBehaviour
{
	public TextMesh shieldText;

	private static CockpitConsoleShield _singleton;

	private void Awake()
	{
		_singleton = this;
	}

	public static void UpdateEnergy(int hp)
	{
		_singleton.shieldText.text = "SHIELD: " + hp;
	}
}
