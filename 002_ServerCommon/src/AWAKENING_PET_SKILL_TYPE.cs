/// <summary>
/// Awakened pet skills by number: None is zero and the fifteen skills take one through fifteen.
/// </summary>
public enum AWAKENING_PET_SKILL_TYPE
{
    None = 0,
    HellPower = 1,
    DropTheLightning = 2,
    PosionOfPhysical = 3,
    FrozenPrison = 4,
    GoldenStatue = 5,
    DrunkenMove = 6,
    SummonGhost = 7,
    CurseWaterBubble = 8,
    HexChicken = 9,
    WeaponChangeling = 10,
    Smalling = 11,
    Interruption = 12,
    HellSand = 13,
    DestroySoul = 14,
    FrozenHeart = 15,
}
