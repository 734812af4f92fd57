/// <summary>
/// The screens' named sound numbers (SoundPlay.Play takes the number).
/// </summary>
public class UIDefineCS
{
	public enum SFXDefineCS
	{
		// The icon tap; ArenaReadyUI plays the same tap on its team icons as 2024.
		UI_ICON_2 = 2024,
	}
}
