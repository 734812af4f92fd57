using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;

/// <summary>
/// The player's own raid party as the raid's ability reckoning reads it: the leader (herolist[0])
/// and two supporter slots (an idx of 0 is an empty slot), the month's heroes, the guild's buffs,
/// the runes and costumes, the supporter slots in use and the supporters' table row.
/// </summary>
public class BossRaidHeroAbility
{
    public HeroCompanion[] herolist = new HeroCompanion[] { new HeroCompanion(), new HeroCompanion(), new HeroCompanion() };
    public MonthOfHeroInfo monthHero = new MonthOfHeroInfo();
    public List<ServerCommon.Guild.GuildBuffPrimeDesc> guildbuffList = new List<ServerCommon.Guild.GuildBuffPrimeDesc>();
    public int curPlayerSupporterSlot;
    public List<ServerCommon.Runes.RuneArticle> runesList = new List<ServerCommon.Runes.RuneArticle>();
    public List<ServerCommon.Costume.CostumeArticle> costumeList = new List<ServerCommon.Costume.CostumeArticle>();
    public BossRaidBaseTable.SupportersInfo supporters = new BossRaidBaseTable.SupportersInfo();
}
