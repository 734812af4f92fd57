namespace ServerCommon
{
	/// <summary>
	/// 1-based: callers index the equipped items with (int)slot - 1.
	/// </summary>
	public enum EquipSlot
	{
		Weapon = 1,
		Armor = 2,
		Accessary = 3,
		Sprt_Gem1 = 4,
		Sprt_Gem2 = 5,
	}
}
