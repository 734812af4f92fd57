public enum TUTORIAL_TYPE
{
    NONE = 0,
}
