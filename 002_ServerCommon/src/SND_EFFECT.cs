/// <summary>
/// An enum with a single member, EFFECT_HERO_UP, whose value is 0.
/// </summary>
public enum SND_EFFECT
{
    EFFECT_HERO_UP = 0,
}
