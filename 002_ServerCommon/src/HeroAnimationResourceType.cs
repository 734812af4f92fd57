/// <summary>
/// Hero animation sets start at 1, so 0 names neither set.
/// </summary>
public enum HeroAnimationResourceType
{
    Main = 1,
    Chicken = 2,
}
