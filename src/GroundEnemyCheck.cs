/*
 * Trigger volume feeding a gun tower: entry marks ground units as arrived and starts a shooting
 * period, stay aims and fires at the collider, and exit swings the gun back to face forward and
 * clears the arrival flag.
 */
using UnityEngine;

public class GroundEnemyCheck : MonoBehaviour {
    private GunTowerController _gt;

    private void Awake() {
        _gt = GetComponentInParent<GunTowerController>();
    }

    private void OnTriggerEnter(Collider other) {
        GroundControllerTD d = other.GetComponent<GroundControllerTD>();
        if (d != null) {
            d.atDestination = true;
        }

        _gt.ShootingPeriod();
    }

    private void OnTriggerStay(Collider other) {
        if (other == null)
            return;
        
        _gt.LookAtTarget(other.transform);
        _gt.StartShooting(other.gameObject);
    }

    private void OnTriggerExit(Collider other) {
        _gt.Reset(_gt.transform.forward);

        GroundControllerTD d = other.GetComponent<GroundControllerTD>();
        if (d != null) {
            d.atDestination = false;
        }
    }
}
