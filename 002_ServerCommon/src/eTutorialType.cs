public enum eTutorialType
{
    DONE = 0,
}
