using System.Collections.Generic;

/// <summary>
/// One awakening option of an equipped item, built by AwakeningEquipOptionTable.GetAwakenEquipData
/// from the option row. chanceS, durationS and valueS hold the table's integers unscaled (hundredths);
/// chance, duration and values give them with the 0.01 factor applied, as the battle code reads them
/// (chance and values as percentages).
/// </summary>
public class AwakenEquipData
{
	public int awOptidx;
	public int equiptype;
	public int skilltype;
	public int limittype;

	public int chanceS;
	public int durationS;
	public int valueS;

	public List<int> limitstates = new List<int>();

	public float chance { get { return chanceS * 0.01f; } }
	public float duration { get { return durationS * 0.01f; } }
	public float values { get { return valueS * 0.01f; } }
}
