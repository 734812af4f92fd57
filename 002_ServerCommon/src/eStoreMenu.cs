/// <summary>
/// Store menus numbered 0 to 6; an unset eStoreMenu reads as DIA.
/// </summary>
public enum eStoreMenu
{
    DIA = 0,
    GOLD = 1,
    KEY = 2,
    TICKET = 3,
    FUNC = 4,
    PICK = 5,
    SPECIAL = 6,
}
