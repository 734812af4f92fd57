/// <summary>
/// Named sound numbers; SoundPlay.Play casts them to int for lookup.
/// </summary>
public enum SoundList
{
    CLICK_BUTTON = 0,
}
