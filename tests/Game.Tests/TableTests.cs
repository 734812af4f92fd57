using System.IO;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using Xunit;

namespace Game.Tests
{
    // A data table read from JSON the way TableManagerCS reads it, then searched through its own lookups.
    public class TableTests
    {
        [Fact]
        public void PieceItemTableLoadsFromJsonAndFindsRows()
        {
            string json = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Data", "DataTable_PieceItem.xlsx.json"));
            PieceItemTable table = JsonConvert.DeserializeObject<PieceItemTable>(json);

            PieceItemTable.PieceItemDesc ruby = table.GetPieceItemDesc(RewardType.Ruby);
            Assert.Equal(102, ruby.uidx);
            Assert.Equal(RewardType.Gold, ruby.spendType);
            Assert.Equal(101, table.FindIdx(RewardType.Gems));
            Assert.Equal(30, table.FindExchangeCnt(RewardType.Gems));
            Assert.Equal(0, table.FindExchangeCnt(RewardType.Gold));

            string country = ServerCommonProperties.country;
            try
            {
                ServerCommonProperties.country = "KR";
                Assert.Equal("루비 조각", table.FindName(102));
                ServerCommonProperties.country = "US";
                Assert.Equal("Gem Piece", table.FindName(101));
                Assert.Equal(string.Empty, table.FindName(999));
            }
            finally
            {
                ServerCommonProperties.country = country;
            }
        }

        // Title's balance table (DataTable_Constraints, read as JSON) sets GameConstraints by name, from both
        // its lists: numbers parsed, texts as written; an unknown name or an unreadable number changes nothing.
        [Fact]
        public void ConstraintsTableSetsTheGameConstraintsByName()
        {
            int maxLv = GameConstraints.LimitHeroMaxLv, gpgs = GameConstraints.bUseGPGS, luck = GameConstraints.Shop_PickHeroByGemLuckCnt;
            string bg = GameConstraints.DayBGName;
            try
            {
                GameConstraints.bUseGPGS = 1;
                string json = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Data", "manager", "DataTable_Constraints.xlsx.json"));
                GameConstraints.GameConstraintsLoader loader = JsonConvert.DeserializeObject<GameConstraints.GameConstraintsLoader>(json);
                loader.MappingToGameConstraints();

                Assert.Equal(60, GameConstraints.LimitHeroMaxLv);
                Assert.Equal("winter_morning", GameConstraints.DayBGName);
                Assert.Equal(1, GameConstraints.bUseGPGS);
                Assert.Equal(7, GameConstraints.Shop_PickHeroByGemLuckCnt);
            }
            finally
            {
                GameConstraints.LimitHeroMaxLv = maxLv;
                GameConstraints.bUseGPGS = gpgs;
                GameConstraints.Shop_PickHeroByGemLuckCnt = luck;
                GameConstraints.DayBGName = bg;
            }
        }
    }
}

namespace Game.Tests
{
    // TableManagerCS as the program finds it (TableManagerCS.instance takes the one in the scene), holding
    // the tables its JSON loader would read from bundle slot 88: the same call on the same file text.
    // (The engine stand-in's AssetBundle holds no files, so slot 88 cannot be fed here yet.)
    public class LoadedTables : TableManagerCS
    {
        static T Read<T>(string asset)
        {
            string file = Path.Combine(System.AppContext.BaseDirectory, "Data", "manager", asset + ".json");
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
        }

        public static LoadedTables Make()
        {
            return new UnityEngine.GameObject("TableManager").AddComponent<LoadedTables>();
        }

        public void LoadHeroTable() { _HeroTable = Read<HeroTable>("DataTable_Hero.xlsx"); }
        public void LoadSkillThirdTable() { _SkillThirdTable = Read<SkillThirdTable>("DataTable_SkillThird.xlsx"); }
    }
}
