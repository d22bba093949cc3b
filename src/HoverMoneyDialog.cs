/*
 * MonoBehaviour whose Start is empty, so attaching it adds no behavior.
 */
using UnityEngine;

public class HoverMoneyDialog : MonoBehaviour {

	void Start () {
	
	}

}
