/*
 * Empty base component that camera bodies such as CardboardCameraBody derive from.
 */
using UnityEngine;

public class CamBody : MonoBehaviour
{

	void Start()
	{

	}

	void Update()
	{

	}

}
