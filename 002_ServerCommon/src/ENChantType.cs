/// <summary>
/// The enchant row's type: 0 normal, 1 super.
/// </summary>
public enum ENChantType
{
    NORMAL = 0,
    SUPER = 1,
}
