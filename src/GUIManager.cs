/*
 * A static front end for the VR interface. One scene instance registers itself in Awake so that
 * static calls can reach its inspector arrays, and all other state lives in static fields. Full
 * screens, placed modals and hover dialogs each have at most one current object, and showing a new
 * one first hides the previous one. Taps from InputManager reach Select through GUIInputAction,
 * and Select routes them to the console and then to the open hover dialog, the hovered button or
 * the hovered object. Most static methods dereference _singleton or _gt, so Awake must have run
 * before they are called.
 */
using UnityEngine;
using System;

public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// Indexed by (int)ScreenType in ShowScreen, so the element order must follow that enum.
	/// </summary>
	public GameObject[] GUIScreens;
	public GameObject[] GUIOverlays;
	public GameObject[] GUIModals;
	/// <summary>
	/// Indexed by (int)HoverModalType. Each element that is shown needs a HoverDialog component,
	/// and the Build, Upgrade and Repair entries need the matching dialog subclass.
	/// </summary>
	public GameObject[] HoverModals;

	public enum ModalType
	{
		Repair,
		Upgrade,
		Buy,
	}

	public enum HoverModalType
	{
		Modal,
		Choice,
		Upgrade,
		Repair,
		Build
	}

	public enum ScreenType
	{
		Title,
		GameOver,
		AttackEnd,
		BuildEnd,
		AttackStart,
		BuildStart,
	}
	
	private static GUIManager _singleton;

	private static GameObject _currentScreenObj;
	private static GameObject _currentModal;
	private static GameObject _currentHoverModal;

	/// <summary>
	/// The VRButton currently under the gaze. At most one button is hovered at a time.
	/// </summary>
	private static VRButton _hoveringButton;
	
	public Clock countdownClock;
	
	private static HoverableObject _hoverObject;

	private static GunTarget _gt;
	/// <summary>
	/// Set when a build, upgrade or repair dialog opens. While it is non-null, HoverOnObject keeps
	/// the current hover target fixed. ClearCurrentStructure releases it.
	/// </summary>
	private static GameObject _currentStructure;

	private GameObject _es;
	private void Awake()
	{
		_singleton = this;

		_es = GameObject.Find("EventSystem");

		// GameObject.Find returns null when no object has that name, so the crosshair object must
		// exist in the scene or GetComponent throws here.
		_gt = GameObject.Find("TalrarexCrosshair2D").GetComponent<GunTarget>();

		_currentStructure = null;
	}

	private void Start()
	{
		// Unsubscribed in OnDestroy so that the static event does not keep calling a destroyed
		// instance.
		InputManager.updateInputAction += GUIInputAction;
	}

	public static void ShowTitle()
	{
		HideScreen();
		ShowTitleCockpit();
	}

	public static void ShowTitleCockpit()
	{
		// Hands ShowStars to the console as its callback, which chains the title message to the
		// challenge list.
		ShowCockpitConsole("CALDERA", "Welcome Commander.  Tap to activate defense tower.", "Tap to dismiss.", ShowStars);
		AnalyticsManager.LogScreen("Title");
	}

	public static void ShowStars()
	{
		// Replaces the content of the console already open instead of opening it again.
		UpdateCockpitConsole("GET STARS!", "Earn stars by completing these challenges.\n\n* - NO DAMAGE\n* - KILL " + StatTracker.targetTankKills + " TANKS\n* - KILL " +
			StatTracker.targetDroneKills + " DRONES", "Tap to dismiss");
		AnalyticsManager.LogScreen("Challenges");
	}

	public static void ShowGameOvercockpit(bool showStars)
	{
		if (!showStars)
		{
			ShowCockpitConsole("GAME OVER", "Caldera destroyed.", "Tap to dismiss.");
			AnalyticsManager.LogScreen("Game Over");
		}
		else
		{
			// Builds one line per challenge, marked "+" if passed and "-" if not. Each pass adds a
			// star and logs an analytics event; failures log nothing. For example, no damage, the
			// tank target met and the drone target missed gives "+ NO DAMAGE", "+ KILL n TANKS",
			// "- KILL m DRONES" and "STARS: **".
			string msg = "CHALLENGES:\n";
			int numStars = 0;

			if (BaseManager.damageSustained == 0)
			{
				msg += "+ ";
				numStars++;
				AnalyticsManager.LogEvent("Challenges", "Damage", "Pass", (int)BaseManager.damageSustained);
			}
			else
			{
				msg += "- ";
			}
			msg += "NO DAMAGE\n";

			if (StatTracker.hitTankKillChallenge)
			{
				msg += "+ ";
				numStars++;
				AnalyticsManager.LogEvent("Challenges", "Tanks", "Pass", StatTracker.tankKills);
			}
			else
			{
				msg += "- ";
			}

			msg += "KILL " + StatTracker.targetTankKills + " TANKS\n";

			if (StatTracker.hitDroneKillChallenge)
			{
				msg += "+ ";
				numStars++;
				AnalyticsManager.LogEvent("Challenges", "Drones", "Pass", StatTracker.droneKills);
			}
			else
			{
				msg += "- ";
			}

			msg += "KILL " + StatTracker.targetDroneKills + " DRONES\n\nSTARS: ";

			for (int x = 0; x < numStars; ++x)
				msg += "*";

			ShowCockpitConsole("LEVEL COMPLETE!", msg, "Tap to dismiss.");
			AnalyticsManager.LogScreen("Level Complete");
			AnalyticsManager.LogEvent("Stars", "Total", "Finish", numStars);
		}
	}

	public static void ShowHelp()
	{
		HideScreen();
		// EndHelp is the dialog callback, so closing the help dialog starts gameplay.
		ShowHoverModal("CALDERA", "Move head to aim, tap to shoot, speak to change weapons!", _singleton.EndHelp);
		AnalyticsManager.LogScreen("Help");
	}

	public void EndHelp()
	{
		GameManager.StartGameplay();
	}

	public static void ShowMoney(int nrg, int amount)
	{
		EnergyConsole.ShowMoneyScreen();
		HideScreen();
		// The nrg argument is not read. Only the amount appears, in green, on the radar console.
		CockpitConsoleRadar.ShowInfoConsole("INCOME:\n$" + amount, Color.green);
		AnalyticsManager.LogScreen("Income");
	}

	public static void ShowScreen(ScreenType sType)
	{
		HideScreen();
		// A null array entry leaves no current screen and shows nothing.
		_currentScreenObj = _singleton.GUIScreens[(int)sType];
		if (_currentScreenObj == null)
			return;

		GUIScreen s = _currentScreenObj.GetComponent<GUIScreen>();
		if (s != null)
		{
			// Setup runs while the screen object is still inactive, and activation follows.
			s.Setup();
		}

		_currentScreenObj.SetActive(true);
	}

	public static void HideScreen()
	{
		// Hover state is cleared and Cleanup runs before deactivation. _currentScreenObj is not
		// nulled here; the next ShowScreen overwrites it.
		if (_currentScreenObj != null)
		{
			ResetHoverstates();
			GUIScreen s = _currentScreenObj.GetComponent<GUIScreen>();
			if (s != null)
			{
				s.Cleanup();
			}
			_currentScreenObj.SetActive(false);
		}
	}

	public static void StartCountdown(float time, Action callback = null)
	{
		CockpitConsoleRadar.StartBuildConsole(time, callback);
	}

	public static void EndCountdown()
	{
		CockpitConsoleRadar.SetMode(CockpitConsoleRadar.RadarModes.Battle);
	}

	public static void HideHoverModal()
	{
		ResetHoverstates();
		// Shows the crosshair again even when no hover dialog is open.
		_gt.Show();
		if (_currentHoverModal != null)
		{
			HoverDialog d = _currentHoverModal.GetComponent<HoverDialog>();
			d.Hide();
			_currentHoverModal.SetActive(false);
			_currentHoverModal = null;
		}
	}

	public static void HideModal()
	{
		ResetHoverstates();
		if (_currentModal != null)
		{
			_currentModal.SetActive(false);
		}
	}

	public static void ShowBuild(EmptyStructure s)
	{
		// Recording the structure freezes hover changes in HoverOnObject until
		// ClearCurrentStructure.
		_currentStructure = s.gameObject;
		GameObject newModal = _singleton.HoverModals[(int)HoverModalType.Build];
		HoverBuildDialog d = newModal.GetComponent<HoverBuildDialog>();
		d.Setup(s);
		ShowHoverModal(newModal);
		AnalyticsManager.LogScreen("Build");

	}

	public static void ShowUpgrade(PlayerStructure s)
	{
		_currentStructure = s.gameObject;
		// The prefab name is cut from the instance name at the first "(", so "Tower(Clone)"
		// becomes "Tower". The name must contain "(".
		int parenIndex = s.gameObject.name.IndexOf("(");
		string prefabName = s.gameObject.name.Substring(0, parenIndex);
		InventoryObject currentObj = InventoryDatabase.GetInventoryObjectByPrefabName(prefabName);
		InventoryObject newObj = InventoryDatabase.GetNextLevelObject(currentObj);

		// If the player cannot afford it, the basic dialog shows the cost instead of opening the
		// upgrade dialog.
		if (!PlayerManager.CanAfford(newObj.cost))
		{
			ShowHoverModal("SORRY", "Need more money.  Upgrade cost: " + newObj.cost);
			return;
		}

		GameObject upgradeModal = _singleton.HoverModals[(int)HoverModalType.Upgrade];
		HoverUpgradeDialog uhd = upgradeModal.GetComponent<HoverUpgradeDialog>();
		uhd.Setup(s, newObj);
		ShowHoverModal(upgradeModal);
		AnalyticsManager.LogScreen("Upgrade");
	}

	public static void ShowRepair(PlayerStructure s)
	{
		_currentStructure = s.gameObject;
		if (!PlayerManager.CanAffordRepair(s))
		{
			StructureItem its = s.gameObject.GetComponent<StructureItem>();
			ShowHoverModal("SORRY", "Need more money.  Repair cost: " + its.repairCost);
			return;
		}

		GameObject repairModal = _singleton.HoverModals[(int)HoverModalType.Repair];
		HoverRepairDialog rhd = repairModal.GetComponent<HoverRepairDialog>();
		rhd.Setup(s);
		ShowHoverModal(repairModal);
		AnalyticsManager.LogScreen("Repair");
	}

	public static void ShowHoverModal(string title, string body, Action callback = null)
	{
		HideHoverModal();
		// The crosshair stays hidden while a hover dialog is open, and HideHoverModal shows it
		// again.
		_gt.Hide();
		// Reuses the single Modal dialog and sets its title and body before activating it.
		GameObject basicModal = _singleton.HoverModals[(int)HoverModalType.Modal];

		HoverDialog d = basicModal.GetComponent<HoverDialog>();
		d.SetBodyText(body);
		d.SetTitleText(title);

		_currentHoverModal = basicModal;
		_currentHoverModal.SetActive(true);
		d.Show(callback);
	}

	public static void ShowHoverModal(GameObject modalDialog, Action callback = null)
	{
		HideHoverModal();
		_gt.Hide();
		// Any earlier hover dialog is already hidden by the call above, so only this one is
		// active.
		_currentHoverModal = modalDialog;
		_currentHoverModal.SetActive(true);
		HoverDialog d = _currentHoverModal.GetComponent<HoverDialog>();
		d.Show(callback);
	}

	public static void ShowModal(GameObject modalDialog, Vector3 pos)
	{
		HideModal();

		_currentModal = modalDialog;
		_currentModal.transform.position = pos;
		// Turns the placed modal to face the viewer's eye position.
		_currentModal.transform.LookAt(CardboardCameraBody.eyePos);
		_currentModal.SetActive(true);
	}

	public static void UpdateCockpitConsole(string title, string body, string tap, Action callback = null)
	{
		DataConsole.SetContent(title, body, tap, callback);
	}

	public static void ShowCockpitConsole(string title, string body, string tap, Action callback = null)
	{
		DataConsole.Show(title, body, tap, callback);
	}

	public static void ShowConsole(CockpitConsole.InfoConsoleType type)
	{
		CockpitConsole.ShowConsole(type);
	}

	public static void HideConsole()
	{
		CockpitConsole.Hide();
	}

	public static void SetHover(VRButton newButton)
	{

		// Hovering the same button again does nothing. newButton must not be null because Hover is
		// called on it.
		if (_hoveringButton != null && newButton == _hoveringButton)
			return;
		
		if (_hoveringButton != null)
		{
			_hoveringButton.UnHover();
		}

		_hoveringButton = newButton;
		_hoveringButton.Hover();
	}

	public static void ResetHoverstates()
	{
		if (_hoveringButton != null)
		{
			_hoveringButton.UnHover();
			_hoveringButton = null;
		}
	}

	/// <summary>
	/// The console always receives the tap. After that, only the first of these acts: open hover
	/// modal, hovered button, hovered object (in the build phase).
	/// </summary>
	public static void Select()
	{
		DataConsole.TapInput();
		if (_currentHoverModal != null)
		{
			_currentHoverModal.GetComponent<HoverDialog> ().OnTap ();
		}
		else if (_hoveringButton != null)
		{
			// Clearing the hover after the click means a later tap won't click the same button
			// until it is hovered again.
			_hoveringButton.Click();
			ResetHoverstates();
		}
		else if (_hoverObject != null && GameManager.phase == GameManager.GamePhase.Build)
		{
			_hoverObject.Select();
		}
	}
	private void OnDestroy()
	{
		InputManager.updateInputAction -= GUIInputAction;
	}
	
	private void GUIInputAction()
	{
		// Runs on every input update, but acts only when that update carries a tap.
		if (InputManager.tap)
		{
			Select();			
		}
	}

	public static bool IsUsingUnityGUI()
	{
		// True only when an object named "EventSystem" was found in Awake.
		if (_singleton._es == null)
			return false;

		return true;
	}

	/// <summary>
	/// Moves the hover highlight to obj, or to the HoverableObject on one of its parents, if that
	/// object reports Selectable. Targeting the same object again changes nothing. While a
	/// structure dialog is open, an existing hover target neither changes nor clears, but when
	/// nothing is hovered a new target is still taken.
	/// </summary>
	public static void HoverOnObject(GameObject obj)
	{
		if (_hoverObject != null)
		{
			if (obj == _hoverObject.gameObject)
				return;

			if (_currentStructure != null)
				return;

			_hoverObject.UnHover();
		}

		if (obj != null)
		{
			_hoverObject = obj.GetComponent<HoverableObject>();
			// Falls back to the parent chain, so child colliders of a structure resolve to its
			// HoverableObject.
			if (_hoverObject == null)
			{
				_hoverObject = obj.GetComponentInParent<HoverableObject>();
			}

			if (_hoverObject.Selectable())
			{
				_hoverObject.Hover();
			}
			else
			{
				_hoverObject.UnHover();
				_hoverObject = null;
			}
		}
		else
		{
			if (_currentStructure != null)
				return;
	
			_hoverObject = null;
		}
	}

	public static void ClearCurrentStructure()
	{
		_currentStructure = null;
		// Releasing the lock also unhovers every base structure through BaseManager.
		BaseManager.UnhoverAll();
	}

	public static GameObject currentStructure
	{
		get
		{
			return _currentStructure;
		}
	}
}
