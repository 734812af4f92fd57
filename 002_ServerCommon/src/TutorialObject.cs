using UnityEngine;

/// <summary>
/// Marks a widget the tutorial (StoryBoard) can point at: idx is the name a story step gives as
/// its npc, otype says how the step uses the widget. The objects are found by the "TUTORIAL" tag.
/// </summary>
public class TutorialObject : MonoBehaviour
{
	public string idx;
	public TutorialManager.ObjectType otype;

	// An in-game target is placed through an anchor on this side; a copy placed so is marked
	// isAnchor and is not moved again.
	public UIAnchor.Side TargetAnchor;
	public bool isAnchor;

	// Data the tutorial step hands back to the screen (a crafting plan as JSON).
	public string sBuffer = string.Empty;
}
