public enum eTutorialStep
{
    NONE = 0,
}
