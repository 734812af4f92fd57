/// <summary>
/// EQUIP, RUNE and JEWEL are the tab and grid indexes of EquipEXUI.
/// </summary>
public enum EquipMenu
{
    EQUIP = 0,
    RUNE = 1,
    JEWEL = 2,
    EX = 3,
    WEAPON = 4,
    NONE = 5,
}
