public enum HeroAnimationResourceType
{
    Main = 0,
    Chicken = 1,
}
