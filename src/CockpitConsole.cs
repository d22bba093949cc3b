using UnityEngine;

/// <summary>
/// Switches between the cockpit info consoles; consoles must be in InfoConsoleType order.
/// </summary>
public class CockpitConsole : MonoBehaviour
{
	public enum InfoConsoleType
	{
		Radar,
		Shield,
		Energy
	}

	public GameObject[] consoles;

	private static CockpitConsole _singleton;

	private void Awake()
	{
		_singleton = this;
	}

	public static void ShowConsole(InfoConsoleType type)
	{
		Hide();
		_singleton.consoles[(int)type].SetActive(true);
	}

	public static void Hide()
	{
		for (int i = 0; i < _singleton.consoles.Length; i++)
		{
			_singleton.consoles[i].SetActive(false);
		}
	}
}
