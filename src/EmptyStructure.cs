using UnityEngine;

/// <summary>
/// A building lot; a tap on a free one opens the build dialog.
/// </summary>
public class EmptyStructure : HoverableObject
{
	public PlayerStructure occupyingStructure;

	public override void Select()
	{
		GUIManager.ShowBuild(this);
	}

	public override bool Selectable()
	{
		return occupyingStructure == null;
	}
}
