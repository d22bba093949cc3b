using UnityEngine;

/// <summary>
/// World space dialog (3D).
/// </summary>
public class VRDialog : MonoBehaviour
{
	/// <summary>
	/// Unity creates MonoBehaviour instances itself. This constructor does nothing.
	/// </summary>
	public VRDialog()
	{
	}
}
