public enum eTutorialClearCode
{
    INITIAL = 0,
}
