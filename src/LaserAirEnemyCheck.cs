/*
 * Trigger for an anti-air laser tower: only drones carrying a DroneController or
 * ShooterDroneController become the target and start a shooting period, stay aims and fires at
 * that stored target, and any exit points the tower up and blocks fire.
 */
using UnityEngine;

public class LaserAirEnemyCheck : MonoBehaviour {
    private LaserTowerController _lt;

    private GameObject curTarget;

    private void Awake() {
        _lt = GetComponentInParent<LaserTowerController>();
    }

    private void OnTriggerEnter(Collider other) {
        if (other.GetComponent<DroneController>() != null || other.GetComponent<ShooterDroneController>() != null) {
            curTarget = other.gameObject;
            _lt.ShootingPeriod();
        }
    }

    private void OnTriggerStay(Collider other) {
        if (curTarget) {
            _lt.LookAtTarget(curTarget.transform);
            _lt.StartShooting(curTarget);
        }
    }

    private void OnTriggerExit(Collider other) {
        _lt.Reset(Vector3.up);
        curTarget = null;
        _lt.currentTarget = null;
        _lt.canShoot = false;
    }
}
