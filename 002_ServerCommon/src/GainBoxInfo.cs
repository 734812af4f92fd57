/// <summary>
/// A treasure box opened in the dungeon: its stage and position index, sent back to the server
/// with the dungeon's end (as GainTreasureBoxID).
/// </summary>
public class GainBoxInfo
{
    public int StageNo;
    public int PositionIndex;
}
