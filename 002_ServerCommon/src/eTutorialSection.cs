public enum eTutorialSection
{
    NONE = 0,
}
