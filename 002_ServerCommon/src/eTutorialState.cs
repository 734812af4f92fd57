public enum eTutorialState
{
    NONE = 0,
}
