/// <summary>
/// A defeated monster's stage and position index, laid out like GainBoxInfo.
/// </summary>
public class DieMonsterInfo
{
    public int StageNo;
    public int PositionIndex;
}
