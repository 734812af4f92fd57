/// <summary>
/// The two boss raid bosses, numbered from one, with no zero value.
/// </summary>
public enum BossRaidBossType
{
    Helcardiz = 1,
    Sahakan = 2,
}
