/*
 * Receives trigger enter, stay and exit callbacks and takes no action in any of them.
 */
using UnityEngine;

public class MissileEnemyCheck : MonoBehaviour {
    private void OnTriggerEnter(Collider other) {
    }

    private void OnTriggerStay(Collider other) {
    }

    private void OnTriggerExit(Collider other) {
    }
}
