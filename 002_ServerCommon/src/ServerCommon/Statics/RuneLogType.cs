/*
 * Lists rune log kinds with explicit codes, NONE at 1000 and each later one higher.
 */
namespace ServerCommon.Statics
{
    public enum RuneLogType
    {
        NONE = 1000,
        CREATE = 1001,
        TRANS = 1002,
        COMPOSTION = 1003,
        CHANGEOPT = 1004,
    }
}
