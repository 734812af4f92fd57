public enum BuffApplyType
{
    NONE = 0,
}
