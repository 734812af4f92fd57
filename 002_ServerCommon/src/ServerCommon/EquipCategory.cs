namespace ServerCommon
{
	/// <summary>
	/// 1-based like EquipSlot: callers index the equipped items with (int)category - 1.
	/// </summary>
	public enum EquipCategory
	{
		Weapon = 1,
		Armor = 2,
		Accessary = 3,
		SprtGemstone = 4,
	}
}
