using System.Collections.Generic;

/// <summary>
/// One awakened equipment option. The S setters take the table's integers unscaled.
/// </summary>
public class AwakenEquipData
{
    public int awOptidx;
    public int equiptype;
    public int skilltype;
    public int limittype;
    public List<int> limitstates = new List<int>();

    public float chance;
    public float duration;
    public float values;

    public int chanceS{set{chance = value;}}
    public int durationS{set{duration = value;}}
    public int valueS{set{values = value;}}
}
