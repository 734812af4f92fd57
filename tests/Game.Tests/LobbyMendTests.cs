using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby's screens opened from the entered lobby (LobbyTests' session), with the prefabs of
    // Data/lobby/LobbyObjects.txt.
    public partial class LobbyTests
    {
        // The screens' prefabs, and the top bar's back button and title the screens set.
        static void PutScreens(UIController controller)
        {
            SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "lobby", "LobbyObjects.txt"));
            Scene.BackButton(controller);
            GameObject topBar = controller.transform.FindChild("TopUI").gameObject;
            topBar.GetComponent<UIFinaceController>().TitleText = Scene.Child<UILabel>(topBar, "Title");
        }

        // The screen as ChangeUI2 opens it once its request is answered.
        internal static T Open<T>(UIController controller, UIState state) where T : Component
        {
            controller.ChangeUI2(state);
            Loopback.RunFramesUntil(() => controller.State == state);
            return controller.CurStateObject.GetComponent<T>();
        }

        static string[] Rows(UIGrid grid)
        {
            return grid.GetChildList().ConvertAll(row => row.name).ToArray();
        }

        // The world map's set-item button fetches the pieces held; the popup lists a row per piece the table
        // turns into equipment, the pieces held first, a row craftable once enough are held.
        [Fact]
        public void TheWorldMapsSetItemPopupListsTheEquipmentPiecesWithTheCountsTheServerSent()
        {
            Reply(PacketType.EnterAdventureModeRequestParameter, "{\"maxclearlevel\":80,\"canMaxLv\":100}");
            Reply(PacketType.PieceExchange_GetRequestParameter, "{\"piecelist\":[{\"idx\":202,\"cnt\":12}]}");
            try
            {
                UIController controller = EnterLobby();
                PutScreens(controller);
                WorldMapUI map = Open<WorldMapUI>(controller, UIState.WorldMap);
                FrameLoop.RunFrames(2);

                map.transform.FindChild("SetItemBtn").SendMessage("OnClick");
                Loopback.RunFramesUntil(() => map.setItemPopup.activeSelf);

                Assert.Contains("PieceExchange_GetRequestParameter {", Scene.Text(log));
                Assert.Equal(new[] { "202", "201" }, Rows(map.setItemListGrid));
                Transform held = map.setItemListGrid.transform.FindChild("202");
                Assert.Equal(0.4f, held.FindChild("gauge").GetComponent<UIProgressBar>().value, 3);
                Assert.True(held.FindChild("donttouch").gameObject.activeSelf);
                Assert.False(held.FindChild("sell_all/Mask").gameObject.activeSelf);
                Assert.True(map.setItemListGrid.transform.FindChild("201/sell_all/Mask").gameObject.activeSelf);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        // The awakening equip shop lists the equips and fragments its entry reply sells, each against its shop
        // table row; an equip's buy opens the pick popup on that row, whose draw spends the shards held.
        [Fact]
        public void TheAwakeningEquipShopListsTheReplysEquipsAndAnEquipIsDrawnThroughThePickPopup()
        {
            Reply(PacketType.AwakeningEquip_EnterShopRequestParameter, "{\"equips\":[" +
                "{\"pickidx\":31,\"slot\":1,\"order_id\":2,\"price\":{\"type\":25,\"v1\":5000301,\"v2\":40}}," +
                "{\"pickidx\":32,\"slot\":2,\"order_id\":1,\"price\":{\"type\":25,\"v1\":5000302,\"v2\":20}}]," +
                "\"fragements\":[{\"itemidx\":5000302,\"buycnt\":10,\"buymax\":100,\"price\":{\"type\":22,\"v1\":600}}]}");
            Reply(PacketType.AwakeningEquip_PickRequestParameter, "{\"additem\":{\"manidx\":7001,\"idx\":9001}," +
                "\"ConsumeItemCabinetList\":[{\"manidx\":21,\"idx\":5000301,\"cnt\":10}]}");
            try
            {
                UIController controller = EnterLobby(",\"itemMaxCapacity\":100,\"ConsumeItemCabinetList\":[{\"m\":21,\"i\":5000301,\"c\":50}]");
                PutScreens(controller);
                UIFinaceController topBar = controller.transform.FindChild("TopUI").GetComponent<UIFinaceController>();
                topBar.Shard1Text = Scene.Child<UILabel>(topBar.gameObject, "Shard1");
                topBar.Shard2Text = Scene.Child<UILabel>(topBar.gameObject, "Shard2");
                topBar.Shard3Text = Scene.Child<UILabel>(topBar.gameObject, "Shard3");
                AwakeningEquipShopUI shop = Open<AwakeningEquipShopUI>(controller, UIState.AwakeningEquipShop);

                Assert.Equal(new[] { "31", "32" }, Rows(shop.EquipGrid));
                Transform weapon = shop.EquipGrid.transform.FindChild("31");
                Assert.Equal("A high awakened weapon", weapon.FindChild("explain").GetComponent<UILabel>().text);
                Assert.Equal("[b]40", weapon.FindChild("btn/value").GetComponent<UILabel>().text);
                Assert.Equal(new[] { "5000302" }, Rows(shop.FragmentGrid));
                Assert.Equal("Time Shard", shop.FragmentGrid.transform.FindChild("5000302/name").GetComponent<UILabel>().text);

                weapon.FindChild("btn").SendMessage("OnClick");
                Popup pick = Assert.Single(PopupManager.CurrentPops);
                Assert.Equal(PopupType.AwakenFragmentEquipPick, pick._PType);
                // the high tier's panel, its price in the weapon's shards
                Assert.True(pick.transform.FindChild("2").gameObject.activeSelf);
                Assert.Equal("40", pick.transform.FindChild("2/piece_box/text").GetComponent<UILabel>().text);

                pick.GetComponent<PopupAwakenFragmentEquipPick>().SelectDrawBtn();
                Loopback.RunFramesUntil(() => controller.GetEnterLobby.items.Exists(item => item.manidx == 7001));

                Assert.Contains("AwakeningEquip_PickRequestParameter {\"pickidx\":31,", Scene.Text(log));
                Assert.Equal("[b]10[-]", topBar.Shard1Text.text);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                PopupManager.CurrentPops.Clear();
                Leave();
            }
        }

        // The renewed store's equipment tab (Data/lobby/StoreObjects.txt): a gem-paid equipment draw bought from its tile
        // through the pick popup counts against the day's limit and redraws the tile from the equip table, as an
        // equipment product.
        [Fact]
        public void AGemPaidEquipmentDrawInTheStoreRedrawsItsTileAsTheEquipmentProduct()
        {
            Reply(PacketType.GetShopCashProductRequest, "{\"srpilist\":[{\"pidx\":7101,\"buyinfo\":{\"cur\":0,\"max\":5}}],\"bShopDailyBuyLimit\":true}");
            Reply(PacketType.BuyRandomEquipByGemRequestParameter, "{\"pickeditemidx\":9001,\"totalMileagePoint\":150," +
                "\"additem\":{\"manidx\":7002,\"idx\":9001},\"finance\":{\"cash\":700}}");
            try
            {
                UIController controller = EnterLobby(",\"itemMaxCapacity\":100,\"finance\":{\"cash\":1000}");
                PutScreens(controller);
                SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "lobby", "StoreObjects.txt"));
                RenewalStoreUI store = Open<RenewalStoreUI>(controller, UIState.Shop);
                store.SelectTabEquipBtn();
                Transform tile = Assert.Single(store.StoreListGrids[(int)RenewalStoreUI.eStoreTabType.Equip - 1].GetChildList());
                Assert.Equal("2_1_01_7101_True", tile.name);

                tile.FindChild("btn").SendMessage("OnClick");
                Popup pick = Assert.Single(PopupManager.CurrentPops);
                pick.PressOKBtn();
                // until the drawn item is added (after the tile's redraw), or a frame fails
                Loopback.RunFramesUntil(() => controller.GetEnterLobby.items.Exists(item => item.manidx == 7002) || FrameLoop.Exceptions.Count > 0);

                Assert.Empty(FrameLoop.Exceptions);
                Assert.Contains("BuyRandomEquipByGemRequestParameter {\"trycnt\":1,\"bFree\":false,\"pidx\":7101,\"bShopDailyBuyLimit\":true,", Scene.Text(log));
                Assert.Equal(1, ManagerCS.instance.GetShopCashProduct.srpilist[0].buyinfo.cur);
                Assert.Equal(150, controller.GetEnterLobby.shop_mileagePoint);
                // still the equipment product's tile: its title, icon and gem price
                Assert.Equal("41", tile.FindChild("title").GetComponent<UILabel>().text);
                Assert.Equal("equip_box", tile.FindChild("icon").GetComponent<UISprite>().spriteName);
                Assert.Equal("[b]300", tile.FindChild("btn/value").GetComponent<UILabel>().text);
            }
            finally
            {
                PopupManager.CurrentPops.Clear();
                ManagerCS.instance.GetShopCashProduct = null;
                ManagerCS.instance.bInitShopCashProductResult = false;
                Leave();
            }
        }

        // The world arena's reward store checks a product's cost against the honor points the arena's replies
        // bring: a product costing more is refused, one within them is bought and the store shows what is left.
        [Fact]
        public void TheArenaRewardStoreBuysWithTheHonorPointsTheArenaRepliesBring()
        {
            Reply(PacketType.WorldArena_EnterRequestParameter, "{\"remainTimeSec\":86400,\"arena_finance\":{\"worldArenaHonorPoint\":400}}");
            Reply(PacketType.WorldArena_BuyShopProductRequestParameter, "{\"products\":[{\"type\":3,\"v1\":1000}],\"arena_finance\":{\"worldArenaHonorPoint\":100}}");
            try
            {
                UIController controller = EnterLobby();
                PutScreens(controller);
                // the lobby's chat window and the common popup, as the battle tests' prefabs have them
                SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "battle", "BattleObjects.txt"));
                controller.ChatModule = UnityEngine.Object.Instantiate(Resmanager.Load("UI/Lobby/New_Chat", "prefab")) as GameObject;
                ArenaMenuUI menu = Open<ArenaMenuUI>(controller, UIState.ArenaMenu);

                menu.SelectOpenPopupRewardStoreBtn();
                Assert.Equal("[b]400", menu.RewardHonorPointLabel.text);
                menu.RewardStoreGrid.transform.FindChild("2/button").SendMessage("OnClick");
                Assert.Equal(PopupType.OK, Assert.Single(PopupManager.CurrentPops)._PType);
                PopupManager.instance.RemoveAllPops();

                menu.RewardStoreGrid.transform.FindChild("1/button").SendMessage("OnClick");
                Popup confirm = Assert.Single(PopupManager.CurrentPops);
                Assert.Equal(PopupType.OKCLR, confirm._PType);
                confirm.LeftBtn.SendMessage("OnClick");
                Loopback.RunFramesUntil(() => menu.RewardHonorPointLabel.text == "[b]100");

                Assert.Contains("WorldArena_BuyShopProductRequestParameter {\"idx\":1,", Scene.Text(log));
                Assert.Equal("[b]100", menu.RewardHonorPointLabel.text);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                PopupManager.CurrentPops.Clear();
                Leave();
            }
        }

        // A jewel enchant costing more gold than the player holds (one material at 1000, 500 held): the enchant button
        // shows the gold shortage popup (its OK to the gold store) and sends no enchant request; a material clicked again
        // is dropped.
        [Fact]
        public void AJewelEnchantCostingMoreGoldThanHeldShowsTheGoldShortagePopupAndSendsNoRequest()
        {
            try
            {
                UIController controller = EnterLobby(",\"finance\":{\"gold\":500},\"jewellist\":[" + Jewel801 + ",{\"manidx\":802,\"jidx\":11}]");
                PutJewelScreens(controller);
                // the equipment screen's enchant button: no jewel chosen, the enchant tab
                controller.ChangeUI(UIState.JewelEnchant);
                JewelEnchantUI screen = controller.CurStateObject.GetComponent<JewelEnchantUI>();
                // the tab's onChange, serialized in the prefab (the stand-in's copy leaves a prefab's delegates out)
                screen.EnchantTabBtn.onChange.Add(new EventDelegate(screen.SelectEnchantTab));
                FrameLoop.RunFrames(2);

                // the main jewel, then a material, picked from the list
                screen.JewelListGrid.transform.FindChild("1000").SendMessage("OnClick");
                screen.JewelListGrid.transform.FindChild("1001").SendMessage("OnClick");
                Assert.False(screen.EnchantBtnMask.activeSelf);
                // a second click drops the material, a third picks it again
                screen.JewelListGrid.transform.FindChild("1001").SendMessage("OnClick");
                Assert.True(screen.EnchantBtnMask.activeSelf);
                screen.JewelListGrid.transform.FindChild("1001").SendMessage("OnClick");
                screen.SelectEnchantBtn();
                FrameLoop.RunFrames(3);

                Popup shortage = Assert.Single(PopupManager.CurrentPops);
                Assert.Equal(PopupType.OKCLR, shortage._PType);
                Assert.Equal("113", shortage.PopupText.text);
                Assert.Equal("GoStoreGold", shortage.Btn1Dlg.Method.Name);
                Assert.DoesNotContain("Jewel_EnchantRequestParameter", Scene.Text(log));
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                PopupManager.CurrentPops.Clear();
                Leave();
            }
        }

        // The equipment screen's jewel tab: a jewel's detail popup opens the jewel screen with that jewel as main, its
        // upgrade button on the composition tab; back on the jewel tab, its evolution button on the evolution tab.
        [Fact]
        public void TheEquipmentScreensJewelUpgradeAndEvolutionButtonsOpenTheJewelScreenOnTheirTabs()
        {
            try
            {
                UIController controller = EnterLobby(EquipTeam + ",\"jewellist\":[" + Jewel801 + "]");
                PutJewelScreens(controller);
                OpenEquipmentScreen(controller).TabToggleBtn[2].SendMessage("OnClick");

                JewelEnchantUI screen = FromJewelDetail(controller, "UpgradeBtn");
                Assert.True(screen.CompositionTabBtn.value);
                Assert.False(screen.EnchantTabBtn.value);
                Assert.Equal(801L, screen.CompositionMainJewel.uidx);
                Assert.False(screen.CompositionEmptySlot.activeSelf);

                screen.SelectBackBtn();
                Loopback.RunFramesUntil(() => controller.State == UIState.EquipEX);
                FrameLoop.RunFrames(2);
                Assert.Equal(EquipMenu.JEWEL, controller.CurStateObject.GetComponent<EquipEXUI>().SelectedTab);
                screen = FromJewelDetail(controller, "EvolutionBtn");
                Assert.True(screen.EvolutionTabBtn.value);
                Assert.False(screen.EnchantTabBtn.value);
                Assert.Equal(801L, screen.EvolutionMainJewel.uidx);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                PopupManager.CurrentPops.Clear();
                Leave();
            }
        }

        // A team of five slots, hero 7 in the first: the hero the equipment screen opens on.
        const string EquipTeam = ",\"teams\":[{\"teamidx\":1,\"herolist\":[{\"slotidx\":1,\"hsidx\":7},{\"slotidx\":2},{\"slotidx\":3},{\"slotidx\":4},{\"slotidx\":5}]}]";
        // A jewel with its weapon, armour and accessory options.
        const string Jewel801 = "{\"manidx\":801,\"jidx\":11,\"optlist\":[{\"type\":1,\"idx\":1},{\"type\":2,\"idx\":2},{\"type\":3,\"idx\":3}]}";

        // The top bar's equipment button once the lobby's opening is done (its two frames holding the top bar's
        // buttons): the equipment screen, past its first frames.
        static EquipEXUI OpenEquipmentScreen(UIController controller)
        {
            FrameLoop.RunFrames(2);
            controller.transform.FindChild("TopUI").GetComponent<UIFinaceController>().GoEquipEx();
            Loopback.RunFramesUntil(() => controller.State == UIState.EquipEX);
            FrameLoop.RunFrames(2);
            return controller.CurStateObject.GetComponent<EquipEXUI>();
        }

        // The screens, the common popup (as the battle tests' prefabs have it) and the icon prefabs the title loaded.
        static void PutJewelScreens(UIController controller)
        {
            PutScreens(controller);
            SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "battle", "BattleObjects.txt"));
            ManagerCS.instance.LoadIconObject();
        }

        // The jewel 801's icon on the equipment screen's jewel tab, then a button of its detail popup: the jewel
        // screen it opens, past its first frames.
        static JewelEnchantUI FromJewelDetail(UIController controller, string button)
        {
            EquipEXUI equip = controller.CurStateObject.GetComponent<EquipEXUI>();
            Array.Find(equip.EquipGrid[2].GetComponentsInChildren<IconManage>(), icon => icon.uidx == 801).SendMessage("OnClick");
            // the newest popup: the jewel screen leaves an earlier detail popup open
            Popup detail = PopupManager.CurrentPops[PopupManager.CurrentPops.Count - 1];
            Assert.Equal(PopupType.Jewel, detail._PType);
            detail.transform.FindChild(button).SendMessage("OnClick");
            Assert.Equal(UIState.JewelEnchant, controller.State);
            JewelEnchantUI screen = controller.CurStateObject.GetComponent<JewelEnchantUI>();
            // the tabs' onChange, serialized in the prefab (the stand-in's copy leaves a prefab's delegates out)
            screen.EnchantTabBtn.onChange.Add(new EventDelegate(screen.SelectEnchantTab));
            screen.CompositionTabBtn.onChange.Add(new EventDelegate(screen.SelectCompositionTab));
            screen.EvolutionTabBtn.onChange.Add(new EventDelegate(screen.SelectEvolutionTab));
            FrameLoop.RunFrames(2);
            return screen;
        }

        // The top bar's equipment button, the screen's first opening in the session: the screen opens on its
        // equipment tab (of its three), that tab's grid raised over the others.
        [Fact]
        public void TheTopBarsEquipmentButtonOpensTheEquipmentScreenOnItsEquipmentTab()
        {
            try
            {
                UIController controller = EnterLobby(EquipTeam);
                PutScreens(controller);
                EquipEXUI screen = OpenEquipmentScreen(controller);

                Assert.Empty(FrameLoop.Exceptions);
                Assert.Equal(EquipMenu.EQUIP, screen.SelectedTab);
                Assert.True(screen.TabToggleBtn[0].value);
                Assert.Equal(3, screen.EquipGrid[0].transform.parent.GetComponent<UIPanel>().depth);
                Assert.Equal(-1, screen.EquipGrid[1].transform.parent.GetComponent<UIPanel>().depth);
            }
            finally
            {
                Leave();
            }
        }

        // A sweep the server refuses (an error result) leaves the stage screen's buttons working: the start pressed
        // after it sends the stage's start request.
        [Fact]
        public void AfterASweepTheServerRefusesTheStageScreensStartSendsTheStartRequest()
        {
            Directory.CreateDirectory(replies);
            foreach (string file in Directory.GetFiles(BattleTests.BattleData("replies")))
                File.Copy(file, Path.Combine(replies, Path.GetFileName(file)));
            // the battle session's replies; stage 1 cleared with three stars, one sweep ticket held
            Reply(PacketType.EnterAdventureModeRequestParameter, "{\"maxclearlevel\":1,\"canMaxLv\":10," +
                "\"advrecords\":[{\"uidx\":1,\"stargrade\":3}],\"syncsupplies\":{\"sweepTicket\":1}}");
            RefusingServer refusing = null;
            try
            {
                using (BattleTests.BattleSession session = new BattleTests.BattleSession(replies))
                {
                    // the session's stand-in, but refusing the sweep (the stand-in answers every request with result 0)
                    session.server.Stop();
                    refusing = new RefusingServer(PacketType.SweepAdventureRequestParameter) { RepliesFolder = replies, Log = log };
                    refusing.Start();
                    NetworkCS.instance.severport = refusing.Port;
                    // the macro button's ticket count, which a cleared stage shows
                    Scene.Child<UILabel>(Resmanager.Load("UI/Lobby/New_Adventure", "prefab") as GameObject, "Macro/active/ticket");
                    AdventureUI screen = session.OpenStageScreen();
                    Assert.True(screen.SweepBtn_1.transform.FindChild("active").gameObject.activeSelf);

                    screen.SelectSweepBtn_1();
                    Loopback.RunFramesUntil(() => PopupManager.CurrentPops.Count == 1);
                    Assert.Equal("Unknown Error 50", Assert.Single(PopupManager.CurrentPops).PopupText.text);
                    screen.AdventureStart();
                    session.RunUntil(() => Scene.Text(log).Contains("StartDungeonRequestParameter {"));

                    Assert.Contains("SweepAdventureRequestParameter {\"didx\":1,", Scene.Text(log));
                    Assert.Contains("StartDungeonRequestParameter {\"didx\":1,", Scene.Text(log));
                }
            }
            finally
            {
                if (refusing != null)
                    refusing.Stop();
                PopupManager.CurrentPops.Clear();
                try { Directory.Delete(replies, true); } catch (IOException) { }
            }
        }

        // The game-server stand-in, but requests of one type (all, or the first times of them) are answered with an error
        // result (ErrorCode.NotEnoughPlayPoint) and no body, as the game server refuses one.
        internal sealed class RefusingServer : GameServer.StandInServer
        {
            readonly PacketType refused;
            int refusalsLeft;

            public RefusingServer(PacketType refused, int times = int.MaxValue) : base(0) { this.refused = refused; refusalsLeft = times; }

            protected override void OnFrame(Connection connection, int length, byte[] data)
            {
                PacketType type;
                string json;
                if (!GameServer.CryptedFrame.Read(NetworkCS.GlobalCryption, Encoding.Default, length, data, out type, out json) || type != refused
                    || System.Threading.Interlocked.Decrement(ref refusalsLeft) < 0)
                {
                    base.OnFrame(connection, length, data);
                    return;
                }
                WriteLog(type + " " + json);
                byte[] reply = GameServer.CryptedFrame.Write(NetworkCS.GlobalCryption, Encoding.Default, GameServer.ResultBuilder.ReplyType(type),
                    (int)ErrorCode.NotEnoughPlayPoint, null);
                connection.Send(reply, reply.Length);
            }
        }
    }
}
