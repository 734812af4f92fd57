using System;
using System.Diagnostics;
using System.IO;
using GameServer;
using MyServerLibCP4;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.GuildConquest;
using ServerCommon.RenewShop;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The store screen (RenewalStoreUI, the one UIController opens for UIState.Shop) and the
    // mission screen, built as their prefabs would be and run on the engine stand-in's frames.
    public class ShopTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        static ShopTests()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_GLOBAL_KEY")))
            {
                Cryption global = new Cryption();
                Environment.SetEnvironmentVariable("GAME_GLOBAL_KEY", global.KeyBase64String);
                Environment.SetEnvironmentVariable("GAME_GLOBAL_IV", global.IVBase64String);
            }
        }

        // Title's table bundle in slot 88, a folder of the test's tables here, read by TableManagerCS's own
        // loaders: as text (a row count, then one field per line) where the loader reads text and the
        // test asks for it (bBinaryTableLoad, as the starter sets it), else as JSON.
        static void FeedTables(bool text)
        {
            if (ManagerCS.instance.Asset_Datas == null || ManagerCS.instance.Asset_Datas.Length <= 88)
                ManagerCS.instance.Asset_Datas = new AssetBundle[89];
            ManagerCS.instance.Asset_Datas[88] = new WWW("file://" + Path.Combine(AppContext.BaseDirectory, "Data", "shop")).assetBundle;
            ApplicationData.bBinaryTableLoad = text;
            TableManagerCS.instance.DestroyInstance();
        }

        static string Data(string name)
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "shop", name));
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        static T Child<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        // The server's log as far as written (it writes from its connection threads, under a lock on it).
        static string Text(StringWriter log)
        {
            lock (log)
                return log.ToString();
        }

        static void RunFramesUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < Wait)
            {
                FrameLoop.RunFrame();
                System.Threading.Thread.Sleep(2);
            }
        }

        // A fresh scene, the game-server stand-in (its log: each request and answer) and the
        // downloaded bundles (the stand-in's hold no assets).
        static StandInServer StartServer(StringWriter log)
        {
            FrameLoop.Reset();
            StandInServer server = Scene.StartServer(null, log);
            NetworkCS.UserAccount.ctoken = "token-" + Guid.NewGuid().ToString("N");
            ManagerCS.instance.Asset_Datas = new AssetBundle[131];
            for (int i = 0; i < ManagerCS.instance.Asset_Datas.Length; i++)
                ManagerCS.instance.Asset_Datas[i] = new AssetBundle();
            return server;
        }

        // The lobby's objects the screens find: UIStorage, and UIObject (UIController) with its TopUI.
        static UIController MakeLobby()
        {
            new GameObject("UIStorage").AddComponent<UIStorage>();
            GameObject ui = new GameObject("UIObject");
            ui.SetActive(false);
            UIController controller = ui.AddComponent<UIController>();
            // its Start enters the lobby (chat, login routing): the screens only read its state
            controller.enabled = false;
            GameObject top = Child(ui, "TopUI");
            UIFinaceController finance = top.AddComponent<UIFinaceController>();
            finance.enabled = false;
            Scene.TopBarWidgets(finance);
            finance.BackBtnObj = Child(top, "BackBtn");
            finance.BackBtnObj.AddComponent<UIButton>();
            ui.SetActive(true);
            controller.GetEnterLobby = new EnterLobbyContext(new EnterLobbyResultParameter());
            // what ChangeUI leaves for a screen without a finance controller of its own
            controller._FinaceObject = finance;
            return controller;
        }

        // RenewalStoreUI's prefab: the screen with its TopUI and the parts Awake and Update reach.
        static GameObject MakeStorePrefab()
        {
            GameObject store = new GameObject("RenewalStoreUI");
            store.SetActive(false);
            store.AddComponent<TopUI>();
            RenewalStoreUI ui = store.AddComponent<RenewalStoreUI>();
            ui.BannerGrid = Child<UIGrid>(store, "BannerGrid");
            ui.BannerScrollView = Child<UIScrollView>(store, "BannerScrollView");
            ui.BannerCenterOnChild = Child<UICenterOnChild>(store, "BannerCenter");
            ui.BannerWrapContent = Child<UIWrapContent>(store, "BannerWrap");
            ui.StoreTabObjs = new GameObject[5];
            ui.StoreTabOnBtnObjs = new GameObject[5];
            ui.StoreTabOffBtnObjs = new GameObject[5];
            ui.StoreBarObjs = new GameObject[5];
            ui.StoreListScrollViews = new UIScrollView[5];
            ui.StoreListGrids = new UIGrid[5];
            for (int i = 0; i < 5; i++)
            {
                ui.StoreTabObjs[i] = Child(store, "Tab" + i);
                ui.StoreTabOnBtnObjs[i] = Child(store, "TabOn" + i);
                ui.StoreTabOffBtnObjs[i] = Child(store, "TabOff" + i);
                ui.StoreBarObjs[i] = Child(store, "Bar" + i);
                ui.StoreListScrollViews[i] = Child<UIScrollView>(store, "List" + i);
                ui.StoreListGrids[i] = Child<UIGrid>(ui.StoreListScrollViews[i].gameObject, "Grid");
            }
            ui.DiaStoreTabBarOnBtnObjs = new[] { Child(store, "DiaOn0"), Child(store, "DiaOn1") };
            ui.DiaStoreTabBarOffBtnObjs = new[] { Child(store, "DiaOff0"), Child(store, "DiaOff1") };
            ui.StoreBarTitleLabel = Child<UILabel>(store, "BarTitle");
            ui.MileageUnObj = Child(store, "MileageUn");
            ui.MileageBoxImg = Child<UISprite>(store, "MileageBox");
            ui.MileageProgressBar = Child<UIProgressBar>(store, "MileageBar");
            ui.MileageEffect = Child(store, "MileageEffect");
            ui.MileageGaugeValue = Child<UILabel>(store, "MileageValue");
            return store;
        }

        // A diamond product's list item (UI/StoreItem/<prefabName>): the children setStoreDiaItemObj finds.
        static void BuildDiaItem(GameObject item)
        {
            Child<UILabel>(item, "title");
            Child<UISprite>(item, "icon");
            GameObject btn = Child(item, "btn");
            btn.AddComponent<UIButton>();
            Child<UILabel>(btn, "value");
        }

        // The store as UIController opens it (UIState.Shop, on the diamond tab), with the shop's
        // product list as fetched just now, so the screen does not fetch it again.
        static RenewalStoreUI OpenStore(out UIController controller)
        {
            FeedTables(false);
            ManagerCS.instance.GetShopCashProduct = JsonConvert.DeserializeObject<GetShopCashProudctResult>(Data("GetShopCashProduct.json"));
            ManagerCS.instance.GetShopCashProductTime = DateTime.Now;
            ManagerCS.instance.GetShopCashProductUTC = DateTime.UtcNow;

            controller = MakeLobby();
            Scene.PutPrefab("UI/StoreItem/ShopDiaItem", BuildDiaItem);
            GameObject store = UnityEngine.Object.Instantiate(MakeStorePrefab()) as GameObject;
            store.SetActive(true);
            FrameLoop.RunFrames(2);
            Assert.Empty(FrameLoop.Exceptions);
            return store.GetComponent<RenewalStoreUI>();
        }

        [Fact]
        public void ACashPurchaseAnsweredUnpaidIsCancelledAndLeavesTheGoodsAsTheyWere()
        {
            PlayerPrefs.SetInt("bPurchaseInfo", 0);
            StringWriter log = new StringWriter();
            StandInServer server = StartServer(log);
            try
            {
                // the player's goods as the login's finance answer leaves them
                NetworkCS.FinaceData = new FinanceParameter();
                NetworkCS.FinaceData.cash = 120;
                NetworkCS.FinaceData.ruby = 30;
                NetworkCS.FinaceData.gold = 5000;

                // The SDK is started (as Title does) and its first answer handled.
                CommonModuleDelegate.Initialize(null, false, false);
                ApplicationData.bInappPrepare = false;
                FrameLoop.RunFrames(2);

                UIController controller;
                RenewalStoreUI store = OpenStore(out controller);
                int newMessages = controller.GetEnterLobby.newMsgCnt;

                // The diamond tab lists the product; its button is the purchase.
                GameObject item = store.StoreListGrids[(int)RenewalStoreUI.eStoreTabType.Dia - 1].transform.GetChild(0).gameObject;
                UIButton buy = item.transform.FindChild("btn").GetComponent<UIButton>();
                EventDelegate.Execute(buy.onClick);

                // until the cancel's answer is back and matched to its request
                RunFramesUntil(() => Text(log).Contains("CancelPurchaseCashProductResultParameter") && NetworkConnection.packetList.Count == 0);
                FrameLoop.RunFrames(3);
                string sent = Text(log);

                Assert.Empty(FrameLoop.Exceptions);
                // Prepared with the server, refused by billing, cancelled with the server; never confirmed.
                Assert.Contains("PreparePurchaseCashProductRequestParameter", sent);
                Assert.Contains("\"product_manidx\":7001", sent);
                Assert.Contains("CancelPurchaseCashProductRequestParameter", sent);
                Assert.DoesNotContain("ConfirmPurchaseCashProduct", sent);
                // the last SDK call was the purchase: billing's refusal, not a failed start, cancelled it
                Assert.Equal(C2SModule.Api.C2SModule_Inapp_Purchase, ApplicationData.saveC2sApi);
                Assert.Equal(0, PlayerPrefs.GetInt("bPurchaseInfo", -1));
                Assert.False(NetworkCS.instance.LoadProgress.activeSelf);
                Assert.Equal(120, NetworkCS.FinaceData.cash);
                Assert.Equal(30, NetworkCS.FinaceData.ruby);
                Assert.Equal(5000, NetworkCS.FinaceData.gold);
                Assert.Equal(newMessages, controller.GetEnterLobby.newMsgCnt);
            }
            finally
            {
                server.Stop();
                ManagerCS.instance.Asset_Datas = null;
                ManagerCS.instance.GetShopCashProduct = null;
                ApplicationData.bInappPrepare = false;
            }
        }

        [Fact]
        public void TheStoreListsItsMarketsProductsAndTheMileageGaugeRunsFromTheTierReachedToTheNext()
        {
            StandInServer server = StartServer(new StringWriter());
            try
            {
                ApplicationData.MarketType = MktType.GooglePlay;
                UIController controller;
                RenewalStoreUI store = OpenStore(out controller);

                // of the two diamond rows, the one shown on iOS only is left out
                Transform grid = store.StoreListGrids[(int)RenewalStoreUI.eStoreTabType.Dia - 1].transform;
                Assert.Equal(1, grid.childCount);
                Assert.StartsWith("5_1_01_7001_", grid.GetChild(0).name);

                // tiers at 100, 300 and 600 points (the cheapest has the highest orderid)
                store.SetShopMileage(50);
                Assert.Equal(50, controller.GetEnterLobby.shop_mileagePoint);
                Assert.True(store.MileageUnObj.activeSelf);
                Assert.Equal("MileageBox1", store.MileageBoxImg.spriteName);
                Assert.Equal(50f / 99f, store.MileageProgressBar.value, 4);

                store.SetShopMileage(350);
                Assert.False(store.MileageUnObj.activeSelf);
                Assert.False(store.MileageEffect.activeSelf);
                Assert.Equal("MileageBox2", store.MileageBoxImg.spriteName);
                Assert.Equal(50f / 299f, store.MileageProgressBar.value, 4);

                store.SetShopMileage(1234);
                Assert.True(store.MileageEffect.activeSelf);
                Assert.Equal("MileageBox3", store.MileageBoxImg.spriteName);
                Assert.Equal(1f, store.MileageProgressBar.value, 4);
                Assert.Equal("[b]1,234", store.MileageGaugeValue.text);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                server.Stop();
                ManagerCS.instance.Asset_Datas = null;
                ManagerCS.instance.GetShopCashProduct = null;
            }
        }
        static GameObject[] Objects(GameObject parent, string name)
        {
            return new[] { Child(parent, name + 0), Child(parent, name + 1), Child(parent, name + 2) };
        }

        // MissionDailyUI's prefab: three tabs, the gauge and the claim-all button.
        static GameObject MakeMissionPrefab()
        {
            GameObject screen = new GameObject("MissionDailyUI");
            screen.SetActive(false);
            MissionDailyUI ui = screen.AddComponent<MissionDailyUI>();
            ui.OnTabObjs = Objects(screen, "On");
            ui.OffTabObjs = Objects(screen, "Off");
            ui.NewMarkObjs = Objects(screen, "New");
            ui.ScrollViews = new UIScrollView[3];
            ui.Grids = new UIGrid[3];
            for (int i = 0; i < 3; i++)
            {
                ui.ScrollViews[i] = Child<UIScrollView>(screen, "List" + i);
                ui.Grids[i] = Child<UIGrid>(ui.ScrollViews[i].gameObject, "Grid");
            }
            ui.GaugeTitleLabel = Child<UILabel>(screen, "GaugeTitle");
            ui.GaugeRewardImg = Child<UISprite>(screen, "GaugeReward");
            ui.GaugeRewardExplainLabel = Child<UILabel>(screen, "GaugeExplain");
            ui.GaugeRateLabel = Child<UILabel>(screen, "GaugeRate");
            ui.GaugeProgressBar = Child<UIProgressBar>(screen, "GaugeBar");
            ui.GaugeUnReceiveBtnObj = Child(screen, "GaugeUnReceive");
            ui.RemainTimeLabel = Child<UILabel>(screen, "RemainTime");
            ui.ReceiveBtnObj = Child(screen, "ReceiveAll");
            return screen;
        }

        [Fact]
        public void TheMissionScreenClaimsOnlyTheMissionsDoneAndNotYetTaken()
        {
            StringWriter log = new StringWriter();
            StandInServer server = StartServer(log);
            try
            {
                FeedTables(true);
                UIController controller = MakeLobby();
                // the mission list as UIController's answer handler keeps it, opened on the daily tab
                controller.GetMissionDailyList = JsonConvert.DeserializeObject<GetMissionListResultParameter>(Data("GetMissionList.json"));
                controller.MissionDailyChangeState = eMissionDailyTab.Daily;

                GameObject screen = UnityEngine.Object.Instantiate(MakeMissionPrefab()) as GameObject;
                screen.SetActive(true);
                FrameLoop.RunFrames(2);
                Assert.Empty(FrameLoop.Exceptions);

                MissionDailyUI ui = screen.GetComponent<MissionDailyUI>();
                // done and not taken: daily 11 and weekly 21; 12 is taken, 13 and 22 are not done
                Assert.Equal(2, controller.GetEnterLobby.newMissionReward);
                Assert.True(ui.NewMarkObjs[0].activeSelf);
                Assert.True(ui.NewMarkObjs[1].activeSelf);
                Assert.False(ui.NewMarkObjs[2].activeSelf);
                Assert.True(ui.ReceiveBtnObj.activeSelf);
                // 2 of 3 daily missions done, the all-done reward not taken: the gauge's button stays
                Assert.True(ui.GaugeUnReceiveBtnObj.activeSelf);
                Assert.Equal(2f / 3f, ui.GaugeProgressBar.value, 3);

                ui.SelectAllReceiveBtn();
                RunFramesUntil(() => Text(log).Contains("TakeMissionRewardResultParameter") && NetworkConnection.packetList.Count == 0);
                FrameLoop.RunFrames(3);

                Assert.Contains("TakeMissionRewardRequestParameter {\"category\":1,\"midxlist\":[11],", Text(log));
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                server.Stop();
                ManagerCS.instance.Asset_Datas = null;
                ApplicationData.bBinaryTableLoad = false;
            }
        }
        // The guild tower boss's special buffs, as a boss (MonsterAction) sums them from the table.
        [Fact]
        public void AGuildTowerBossSumsTheOptionsOfItsLinkedBuffsAndARushTakesTheRushList()
        {
            FrameLoop.Reset();
            EndGuildRaidCombatRequestParameter endData = ManagerCS.instance.GuildTowerRushEndData;
            try
            {
                FeedTables(false);
                // entered as EnterInGameGuildTower leaves it: no boss sequence, not a rush
                ManagerCS.instance.GuildTowerRushEndData = new EndGuildRaidCombatRequestParameter();

                GuildTowerBossSpecialBuffManager buffs = new GuildTowerBossSpecialBuffManager();
                buffs.Init(2, 1);
                // buff 1: defence ignored 10; buff 2: attack speed 15 and move speed 20 (its
                // second option); the link to buff 99 has no row; difficulty 3's link is not this boss's
                Assert.Equal(10, buffs.IgnoreEnPower);
                Assert.Equal(15, buffs.OriginalAttackSpeedPersent);
                Assert.Equal(20, buffs.OriginalMoveSpeedPersent);
                Assert.Equal(0, buffs.ResistanceChance);
                Assert.Equal(0f, buffs.DownSkillTimePersent);

                // a rush boss (bossSeqID above 0) takes category 1 + 5, and Init starts over
                ManagerCS.instance.GuildTowerRushEndData = new EndGuildRaidCombatRequestParameter();
                ManagerCS.instance.GuildTowerRushEndData.bossSeqID = 3;
                buffs.Init(2, 1);
                Assert.Equal(0, buffs.IgnoreEnPower);
                Assert.Equal(0, buffs.OriginalAttackSpeedPersent);
                Assert.Equal(25, buffs.ResistanceChance);
                Assert.Equal(7f, buffs.DownSkillTimePersent);
            }
            finally
            {
                ManagerCS.instance.GuildTowerRushEndData = endData;
                ManagerCS.instance.Asset_Datas = null;
            }
        }
    }
}
