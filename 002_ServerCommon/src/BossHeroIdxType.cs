/// <summary>
/// The devil-raid boss heroes in their awakened form (grade 7, DefineClass.AwakenGrade), by hero
/// index as PopupTowerBossCharacterDetail lists them; a hero index is cast to it to pick the boss's
/// awakening material.
/// </summary>
public enum BossHeroIdxType
{
    Tyrant_Awaken = 7412,
    Despair_Awaken = 7413,
    Chaos_Awaken = 7414,
    Demolish_Awaken = 7415,
}
