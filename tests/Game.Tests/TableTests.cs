using System.IO;
using System.Linq;
using UnityEngine;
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

        // Title puts the downloaded table bundle in slot 88 and TableManagerCS reads each table from it: as lines
        // (a row count, then one field per line, section after section) when the starter asks for the text
        // tables, else as JSON.
        [Fact]
        public void HeroTableLoadsFromTheTitlesBundleAsTextAndAsJson()
        {
            FrameLoop.Reset();
            bool binary = ApplicationData.bBinaryTableLoad;
            try
            {
                TableBundle.Feed();

                ApplicationData.bBinaryTableLoad = true;
                HeroTable text = TableManagerCS.instance.HeroTable;
                Assert.Equal(new[] { 1001, 1002 }, text.bases.Select(row => row.uidx));
                HeroBases rok = text.FindHeroBase(1002);
                Assert.Equal("로크", rok.heronameKR);
                Assert.Equal("Rok", rok.heronameUS);
                Assert.Equal("hero_rok", rok.g_index);
                Assert.Equal(2, rok.usingSupports);
                Assert.Equal(HeroCombatRoleType.def, rok.HEROTYPE);
                Assert.Equal(HeroAttackType.melee, rok.ATTACKTYPE);
                Assert.Equal(130, rok.RevisionAtk3);
                Assert.Equal(850, text.stats.Single().hp);
                Assert.Same(text, TableManagerCS.instance.HeroTable);

                TableManagerCS.instance.DestroyInstance();
                ApplicationData.bBinaryTableLoad = false;
                HeroTable json = TableManagerCS.instance.HeroTable;
                Assert.NotSame(text, json);
                Assert.Equal("Aria", json.GetHeroName(1001));
                Assert.Equal(HeroCombatRoleType.atk, json.FindHeroBase(1001).HEROTYPE);
                Assert.Equal(HeroAttackType.range, json.FindHeroBase(1001).ATTACKTYPE);

                // a table the bundle lacks is logged and read as null, and tried again on the next read
                Assert.Null(TableManagerCS.instance.HeroFusionTable);
            }
            finally
            {
                ApplicationData.bBinaryTableLoad = binary;
                FrameLoop.Reset();
            }
        }
    }
}

namespace Game.Tests
{
    // Title's table bundle in slot 88, fed as Title feeds it: the bundle's file address (a folder of the
    // test's table files) through WWW.LoadFromCacheOrDownload, then dn.assetBundle.
    public static class TableBundle
    {
        public static void Feed()
        {
            string bundle = Path.Combine(Application.persistentDataPath, "tables");
            Directory.CreateDirectory(bundle);
            foreach (string f in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Data", "manager")))
                File.Copy(f, Path.Combine(bundle, Path.GetFileName(f)), true);
            ManagerCS.instance.Asset_Datas = new AssetBundle[89];
            using (WWW dn = WWW.LoadFromCacheOrDownload("file://" + bundle, 1))
                ManagerCS.instance.Asset_Datas[88] = dn.assetBundle;
            // read as JSON unless a test asks for the text tables (a start before may have set them)
            ApplicationData.bBinaryTableLoad = false;
            TableManagerCS.instance.DestroyInstance();
        }
    }
}
