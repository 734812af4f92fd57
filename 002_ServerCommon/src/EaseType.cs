public enum EaseType
{
    linear = 0,
    easeInOutQuad = 1,
    easeOutQuad = 2,
    easeOutSine = 3,
}
