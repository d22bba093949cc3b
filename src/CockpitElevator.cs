/*
 * Runs the cockpit lift: ElevatorStart plays a start sound whose completion callback starts the
 * loop sound, parents the VR camera to the cockpit and tweens the cockpit to endPosition over 15
 * seconds. On arrival ElevatorDone stops the sound, returns the camera to its first parent, marks
 * the turret occupied, hides the tower parts and shows the crosshair. ElevatorReset, also reached
 * statically through MoveToBottom, shows the tower, zeroes the player and turret rotations, snaps
 * the cockpit to startPosition and kills any tween in flight.
 */
using UnityEngine;
using DG.Tweening;

public class CockpitElevator : MonoBehaviour {
    public Transform startPosition;
    public Transform endPosition;
    public Transform cockpit;
    public Transform vrCamera;
    public GameObject[] towerParts;
    public TurretController turretController;

    private Transform _originalParent;
    private GunTarget _gt;
    private AudioSourcePro _cockpitASP;
    private static CockpitElevator _singleton;
    private Tweener _tween;

    private void Awake() {
        // Captured before any reparenting so ElevatorDone can give the camera back.
        _originalParent = vrCamera.transform.parent;

        _singleton = this;

        _cockpitASP = cockpit.gameObject.GetComponent<AudioSourcePro>();
        _gt = GameObject.Find("TalrarexCrosshair2D").GetComponent<GunTarget>();

        DOTween.Init();
    }

    public void ElevatorReset() {
        ShowTower();
        GameObject player = GameObject.Find("PlayerCockpit");
        player.transform.rotation = Quaternion.Euler(0, 0, 0);
        Transform turretT = player.transform.Find("Body/BeamTurret");
        turretT.localRotation = Quaternion.Euler(0, 0, 0);
        vrCamera.transform.parent = cockpit.transform;
        
        turretController.isOccupied = false;

        cockpit.transform.position = startPosition.position;
        // A killed DOTween tween does not run its OnComplete, so ElevatorDone cannot fire after a
        // reset.
        if (_tween != null) {
            _tween.Kill();
            _tween = null;
        }
        _gt.Hide();
        _gt.HideName();
    }

    public static void ElevatorStart() {
        _singleton.StartElevatorSound();

    }

    public void StartElevatorSound() {

        SoundManager.PlaySFX("elevator_start", false, 0, 1f, 1, _cockpitASP.transform.position, StartElevatorLoop, SoundDuckingSetting.DoNotDuck, 0.0f);
    }

    public void StartElevatorLoop() {
        _cockpitASP.Play();
        vrCamera.transform.parent = cockpit.transform;

        // The camera rides along because it was parented to the cockpit just above.
        _tween = DOTween.To(() => cockpit.transform.position, x => cockpit.transform.position = x, endPosition.position, 15f).OnComplete(ElevatorDone);

    }

    public void StopElevatorSound() {
        _cockpitASP.Stop();
        SoundManager.PlaySFX("elevator_stop", false, 0, 1f, 1, _cockpitASP.transform.position, null, SoundDuckingSetting.DoNotDuck, 0.0f);
        GameManager.StartHelp();
    }

    public void ElevatorDone() {
        DataConsole.Hide();
        StopElevatorSound();
        vrCamera.transform.parent = _originalParent;
        _tween = null;
        // Handing control to the turret only after arrival keeps it unusable during the ride.
        turretController.isOccupied = true;
        HideTower();
        _gt.Show();
        _gt.ShowName();
    }

    public void HideTower() {
        for (int i = 0; i < towerParts.Length; i++) {
            towerParts[i].SetActive(false);
        }
    }

    public void ShowTower() {
        for (int i = 0; i < towerParts.Length; i++) {
            towerParts[i].SetActive(true);
        }
    }

    public static void MoveToBottom() {
        _singleton.ElevatorReset();
    }
}
