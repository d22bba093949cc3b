/*
 * Reports every frame that a collider stays in its trigger to the BatteryStructure on itself or a
 * parent.
 */
using UnityEngine;

public class BatteryDrainer : MonoBehaviour {
    private BatteryStructure _bs;

    private void Awake() {
        _bs = gameObject.GetComponentInParent<BatteryStructure>();
    }

    private void OnTriggerStay(Collider other) {
        _bs.InTrigger();
    }
}
