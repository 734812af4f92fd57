/// <summary>
/// The devil-raid boss heroes in their awakened form, named by boss; a hero index is cast to it to
/// pick the boss's awakening material.
/// </summary>
public enum BossHeroIdxType
{
    Tyrant_Awaken,
    Chaos_Awaken,
    Despair_Awaken,
    Demolish_Awaken,
}
