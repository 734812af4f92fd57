/// <summary>
/// Guide popup kinds; an unset field reads TYPE_STRONG_DEFAULT (0).
/// </summary>
public enum GuidePopType
{
    TYPE_STRONG_DEFAULT = 0,
    HERO = 1,
    PET = 2,
    EQUIP = 3,
}
