/// <summary>
/// Three item icon kinds, numbered 0 to 2: Weapon, Armor and Acc.
/// </summary>
public enum ItemIconType
{
    Weapon = 0,
    Armor = 1,
    Acc = 2,
}
