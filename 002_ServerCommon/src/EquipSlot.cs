/// <summary>
/// Slot numbers from 0: weapon, armor, accessory, then two gems.
/// </summary>
public enum EquipSlot
{
    Weapon = 0,
    Armor = 1,
    Accessary = 2,
    Sprt_Gem1 = 3,
    Sprt_Gem2 = 4,
}
