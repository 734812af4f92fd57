/*
 * Lists combat position kinds; Max follows Supporter, so it equals 4 and ends the range.
 */
namespace ServerCommon.Runes
{
    public enum CombatPosType
    {
        None = 0,
        All = 1,
        Leader = 2,
        Supporter = 3,
        Max,
    }
}
