using UnityEngine;

/// <summary>
/// The cockpit energy display; it shows either the base energy or the money, kept current each
/// frame.
/// </summary>
public class EnergyConsole : MonoBehaviour
{
	public TextMesh screenText;

	private static EnergyConsole _singleton;
	private static bool _energyScreen;
	private static bool _moneyScreen;

	private void Awake()
	{
		_singleton = this;
		_energyScreen = false;
		_moneyScreen = false;
	}

	private void Update()
	{
		if (_energyScreen)
		{
			UpdateEnergy();
		}
		else if (_moneyScreen)
		{
			ShowMoneyScreen();
		}
	}

	public static void ShowEnergyScreen()
	{
		_energyScreen = true;
		_moneyScreen = false;
		UpdateEnergy();
	}

	public static void ShowMoneyScreen()
	{
		_energyScreen = false;
		_moneyScreen = true;
		_singleton.screenText.text = "MONEY\n$" + PlayerManager.money;
	}

	public static void UpdateEnergy()
	{
		_singleton.screenText.text = "ENERGY\n" + Mathf.RoundToInt(BaseManager.NRG) + " / " + Mathf.RoundToInt(BaseManager.TotalNRG);
	}
}
