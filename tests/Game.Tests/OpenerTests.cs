/*
 * Each test builds an entered lobby through Session, registers hand-built prefabs for the popup or
 * screen it expects, presses the opener, and then lets Session.Answered run frames until the reply
 * from the replies folder has been matched. It then asserts on the open popup, on ManagerCS state
 * and on FrameLoop.Exceptions. Session owns the static state the tests share: the table bundle in
 * Asset_Datas slot 88, the localization sheet, the table cache and PopupManager.CurrentPops. Its
 * Dispose resets that state, so one test's popups and tables never reach the next. Shown and Text
 * look up a child by path and fail if the path is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameServer;
using ServerCommon;
using ServerCommon.Exploration;
using ServerCommon.SpecialDungeon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The popups and screens that open after a request of their own: each is opened from its place (a lobby or
    // guild-lobby button, the screen router), its first request reaches the game-server stand-in, and the popup
    // shows the reply its file in Data/openers/replies gives. Tables and text sheets come from Data/openers.
    public class OpenerTests
    {
        /// <summary>
        /// Resolved against the test binaries' folder rather than the working directory; the
        /// replies subfolder beneath it holds the server's answers.
        /// </summary>
        static readonly string Data = Path.Combine(AppContext.BaseDirectory, "Data", "openers");

        static OpenerTests()
        {
            // A static constructor runs once, before the first Session is made, so the key is set
            // before any test starts a server or sends a packet.
            Loopback.UseTestGlobalKey();
        }

        // The entered lobby (its controller's Start has run), its tables and sheets, the stand-in it talks to.
        sealed class Session : IDisposable
        {
            /// <summary>
            /// Public so tests can reach ChangeUI, CurStateObject, HeroPotionTimer and the guild
            /// data on the lobby's controller.
            /// </summary>
            public readonly UIController Controller;
            readonly StandInServer server;
            /// <summary>
            /// The server writes each packet here as its PacketType, a space and its body; Answered
            /// reads lines of that form back.
            /// </summary>
            readonly StringWriter log = new StringWriter();

            /// <summary>
            /// An empty EnterLobbyResultParameter gives a lobby with no teams, heroes or money,
            /// which is the starting point most tests assume.
            /// </summary>
            public Session() : this(new EnterLobbyContext(new EnterLobbyResultParameter()))
            {
            }

            public Session(EnterLobbyContext lobby)
            {
                Controller = Scene.MakeLobby(lobby);
                // Disabled only after MakeLobby has returned, so the controller does its setup
                // once and does not keep running it while tests advance frames.
                Controller.enabled = false;
                // what ChangeUI leaves for the lobby's screens: the TopUI money bar
                Controller._FinaceObject = Controller.transform.FindChild("TopUI").GetComponent<UIFinaceController>();
                // The whole Data folder is opened as one asset bundle through a file URL, and the
                // same bundle serves both the tables and the text sheets.
                AssetBundle data = new WWW("file://" + Data).assetBundle;
                ManagerCS.instance.Asset_Datas[88] = data;
                // Text tables are chosen and the cached TableManagerCS is dropped after slot 88
                // has been filled, so the next table read rebuilds from this bundle and not from a
                // previous test's tables.
                ApplicationData.bBinaryTableLoad = false;
                TableManagerCS.instance.DestroyInstance();
                SSLocalization.SetAssetLocalizeFile(data);
                // Cleared so that OpenPopup's single-popup check sees only this test's popups.
                PopupManager.CurrentPops.Clear();

                // Started last, after the tables and sheets are in place, because the replies are
                // handled with them.
                server = Scene.StartServer(Path.Combine(Data, "replies"), log);
            }

            // The main lobby's object as ChangeUI(MainLobby) keeps it.
            public LobbyUI MainLobby()
            {
                // Given the clone name the controller's own prefab would get, and stored where the
                // controller looks for its main lobby.
                Controller.MainLobbyObj = new GameObject("New_MainLobby(Clone)");
                return Controller.MainLobbyObj.AddComponent<LobbyUI>();
            }

            // Frames until the stand-in has answered the request and the program has matched the answer, and a few
            // after; the request's body as sent.
            public string Answered(PacketType request)
            {
                // request + 1 is taken to be the reply's PacketType. Concatenated with a space, it
                // only matches a whole type name, so a type cannot match another type whose name
                // starts with it. The wait runs until that reply has been logged and handled.
                Scene.RunFramesUntilReplied(log, (request + 1) + " ");
                // After the reply, the log is scanned from the start for the request's own line,
                // and the body after its first space is returned; tests search it for JSON fields.
                foreach (string line in Text().Split('\n'))
                    if (line.StartsWith(request + " "))
                        return line.Substring(line.IndexOf(' ') + 1);
                // Null when no line for the request was logged.
                return null;
            }

            string Text()
            {
                return Scene.Text(log);
            }

            public void Dispose()
            {
                // The server stops first; the rest then undoes what the constructor set: the
                // sheet, the table cache, the open popups and the asset slots, plus the preloads
                // made during the test.
                server.Stop();
                SSLocalization.SetAssetLocalizeFile(null);
                TableManagerCS.instance.DestroyInstance();
                PopupManager.CurrentPops.Clear();
                ManagerCS.instance.Asset_Datas = null;
                NetworkStorageCS.RemoveAllPreLoad();
            }
        }

        // A popup's prefab where the maker loads it: the Popup, the popup's own component, and what build adds.
        static void PutPopup<T>(string path, Action<GameObject, T> build) where T : Component
        {
            // The Popup component is added before T, and build gets both the prefab root and the
            // new T, so it can wire T's fields to children it creates.
            Scene.PutPrefab(path, p =>
            {
                p.AddComponent<Popup>();
                build(p, p.AddComponent<T>());
            });
        }

        static void SetField(object target, string field, object value)
        {
            // Reaches public and non-public instance fields, for the worship panel's private
            // fields. A misspelt name makes GetField return null, and SetValue then throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        // The one popup open, of that type.
        static Popup OpenPopup(PopupType type)
        {
            // Fails on zero popups as well as on more than one.
            Popup popup = Assert.Single(PopupManager.CurrentPops);
            Assert.Equal(type, popup._PType);
            return popup;
        }

        // Seconds of the engine's clock, at a frame a second (a countdown of an hour runs out).
        static void RunSeconds(int seconds)
        {
            // The previous step is saved and restored, so later frame runs keep their usual
            // length. RunSeconds(3601), for example, runs 3601 frames of one second each.
            float step = FrameLoop.Step;
            FrameLoop.Step = 1f;
            FrameLoop.RunFrames(seconds);
            FrameLoop.Step = step;
        }

        static bool Shown(Popup popup, string path)
        {
            // activeSelf reads only the child's own flag, so a child can count as shown here while
            // a parent is hidden.
            return popup.transform.FindChild(path).gameObject.activeSelf;
        }

        static string Text(Popup popup, string path)
        {
            return popup.transform.FindChild(path).GetComponent<UILabel>().text;
        }

        // The goblin store: the lobby's button opens it on the server's list; when the list's time runs out, the
        // expired store closes and asks the lobby for a new one, and a buy there is applied once.
        [Fact]
        public void TheGoblinStoreButtonOpensTheStoreOnTheProductListTheServerSentAndItsTimeRunningOutReopensItOnce()
        {
            using (Session session = new Session())
            {
                LobbyUI lobby = session.MainLobby();
                // Creates each child the store reads, at the paths it looks for, so that filling
                // the list and the panels finds everything.
                PutPopup<PopupGoblinStore>("UI/Popup/New_PopupGoblinStore", (p, store) =>
                {
                    store.TimeLabel = Scene.Child<UILabel>(p, "Camera/Anchor/Panel/board/Time");
                    store.GoldValue = Scene.Child<UILabel>(p, "Camera/Anchor/Panel/board/Gold");
                    store.DiaValue = Scene.Child<UILabel>(p, "Camera/Anchor/Panel/board/Dia");
                    store.RubyValue = Scene.Child<UILabel>(p, "Camera/Anchor/Panel/board/Ruby");
                    Scene.Child<UIGrid>(p, "Camera/Anchor/Panel/Sprite/DraggablePanel/Grid");
                    Scene.Child<UILabel>(p, "Camera/Anchor/Panel/board/Change/cost");
                    Scene.Child(p, "Camera/Anchor/Panel/board/Change/Label");
                    Scene.Child<UILabel>(p, "Camera/Anchor/Panel/board/Change/Label2/limit");
                    // the store's panels over the list (item info, buy, detail, result)
                    p.GetComponent<Popup>().SetItemPos = new GameObject[4];
                    for (int i = 0; i < 4; i++)
                        p.GetComponent<Popup>().SetItemPos[i] = Scene.Child(p, "Pop" + i);
                    // the item result panel (SetItemPos[0]) and the item info panel with its buy button
                    foreach (string label in new[] { "Pop0/result/Label", "PopupItemInfo/Panel/board/ItemName" })
                        Scene.Child<UILabel>(p, label);
                    Scene.Child<UITexture>(p, "Pop0/result/texture");
                    Scene.Child<UISprite>(p, "Pop0/result/iconback");
                    Scene.Child<UIButton>(p, "Pop0/result/close");
                    foreach (string shown in new[] { "Pop0/effect/e_14star_item", "Pop0/effect/e_56star_item", "Pop0/result/star" })
                        Scene.Child(p, shown);
                    GameObject board = Scene.Child(p, "PopupItemInfo/Panel/board");
                    Scene.Child<UISprite>(board, "photo/IconBack");
                    Scene.Child<UITexture>(board, "photo/IconBack/Texture");
                    foreach (string label in new[] { "info1", "info2", "info3", "info4", "board2/value1", "board2/value2" })
                        Scene.Child<UILabel>(board, label);
                    foreach (string button in new[] { "Buy", "Cancel", "close" })
                        Scene.Child<UIButton>(board, button);
                    foreach (string shown in new[] { "notice", "photo/IconBack/star", "photo/IconBack/starback", "board2/money/ruby", "board2/money/dia", "board2/money/gold" })
                        Scene.Child(board, shown);
                });
                // a product's row in the store's list
                Scene.PutPrefab("UI/ListItem/New_GoblinStore", row =>
                {
                    row.AddComponent<UIEventTrigger>();
                    Scene.Child<UISprite>(row, "item");
                    Scene.Child<UITexture>(row, "item/photo");
                    Scene.Child<UISprite>(row, "item/star");
                    Scene.Child<UISprite>(row, "PriceBox/Pos/Sprite");
                    foreach (string label in new[] { "item/num", "itemname", "PriceBox/price" })
                        Scene.Child<UILabel>(row, label);
                    foreach (string shown in new[] { "ribon", "item/bar", "SoldOut" })
                        Scene.Child(row, shown);
                });

                // Pressing the lobby button sends the product list request, and the store opens on
                // the reply.
                lobby.SelectGoblinStoreBtn();
                session.Answered(PacketType.PersonalVendor_GetProductListRequestParameter);

                Popup popup = OpenPopup(PopupType.GOBLINSTORE);
                // the refresh's price and its daily limit, and the time to the next list, as the reply has them
                Assert.Equal("[b]150", Text(popup, "Camera/Anchor/Panel/board/Change/cost"));
                Assert.True(Shown(popup, "Camera/Anchor/Panel/board/Change/Label2"));
                Assert.False(Shown(popup, "Camera/Anchor/Panel/board/Change/Label"));
                // The range allows for the few frames that pass between the reply setting the
                // one-hour cool time and this check.
                Assert.InRange(ManagerCS.instance.GoblinStoreCoolTime, 3590f, 3600f);
                Assert.True(ManagerCS.instance.bGoblinStoreTimer);
                Assert.Empty(FrameLoop.Exceptions);

                // An hour later: the expired store closed, the new list's request, and its store the one open.
                RunSeconds(3601);
                // Waits until the old store has closed and a different store is the only popup,
                // which shows it was reopened once and not twice.
                Loopback.RunFramesUntil(() => PopupManager.CurrentPops.Count == 1 && PopupManager.CurrentPops[0] != popup);
                // Extra frames let the reopened store finish filling its list before its rows are
                // clicked.
                FrameLoop.RunFrames(30);
                Popup reopened = OpenPopup(PopupType.GOBLINSTORE);
                // The new list brings a fresh hour.
                Assert.InRange(ManagerCS.instance.GoblinStoreCoolTime, 3590f, 3600f);

                // The list's one-hour hero potion (free: the session's lobby has no money), bought from its row's info.
                Transform row0 = reopened.transform.FindChild("Camera/Anchor/Panel/Sprite/DraggablePanel/Grid/0");
                // The delegates are run directly rather than through input, the same as a tap on
                // the row and then on Buy.
                EventDelegate.Execute(row0.GetComponent<UIEventTrigger>().onClick);
                EventDelegate.Execute(reopened.transform.FindChild("PopupItemInfo/Panel/board/Buy").GetComponent<UIButton>().onClick);
                session.Answered(PacketType.PersonalVendor_BuyProductRequestParameter);
                // 3600 seconds on the potion timer is the one hour the bought potion grants.
                Assert.Equal(3600, session.Controller.HeroPotionTimer.TotalSeconds);
                Assert.True(Shown(reopened, "Pop0"));
                Assert.Empty(FrameLoop.Exceptions);
            }
        }

        [Fact]
        public void TheExploreButtonOpensTheExplorationsTheServerHas()
        {
            using (Session session = new Session())
            {
                LobbyUI lobby = session.MainLobby();
                // Only destination 1's slot is built, with its four text states, its time and its
                // reward box.
                PutPopup<ExplorationArmes>("UI/Popup/New_PopupExploreArmes", (p, explore) =>
                {
                    Scene.Child<UIButton>(p, "Camera/panel/help");
                    Scene.Child<UIButton>(p, "Camera/panel/1");
                    Scene.Child<UILabel>(p, "Camera/panel/1/nameback/title");
                    for (int i = 1; i <= 4; i++)
                        Scene.Child(p, "Camera/panel/1/text" + i);
                    Scene.Child<UILabel>(p, "Camera/panel/1/time");
                    Scene.Child<UIButton>(p, "Camera/panel/1/rewardbox");
                });

                // Pressing the button sends the request to enter exploration mode.
                lobby.SelectExploreArmesBtn();
                session.Answered(PacketType.Exploration_EnterModeRequestParameter);

                // the lobby's explorations are now the server's
                ExplorationProgress exploring = Assert.Single(ManagerCS.instance.ArmesExplorations);
                Assert.Equal(3725, exploring.remainTimes);
                // Same, not Equal: the controller's lobby data and ManagerCS hold one list, so a
                // later change to either is seen by both.
                Assert.Same(ManagerCS.instance.ArmesExplorations, session.Controller.GetEnterLobby.explorations);
                // destination 1 (the table's Misty Woods) is out exploring, with its time left showing
                Popup popup = OpenPopup(PopupType.EXPLOREARMES);
                Assert.Equal("[b]Misty Woods", Text(popup, "Camera/panel/1/nameback/title"));
                // text2 and the time are shown while text1 is hidden, which is the state of a
                // destination still being explored.
                Assert.True(Shown(popup, "Camera/panel/1/text2") && Shown(popup, "Camera/panel/1/time"));
                Assert.False(Shown(popup, "Camera/panel/1/text1"));
                Assert.Empty(FrameLoop.Exceptions);
            }
        }
        // The dice: the lobby's dice button (DiceBtn, which the guide quests' LuckyDice navigation presses) opens it;
        // once the free roll is back, a roll walks the team leader to the square the server drew and the reward
        // popup shows what it holds.
        [Fact]
        public void TheLuckyDiceOpensOnTheBoardTheServerSentAndARollEndsOnItsRewardPopup()
        {
            // Builds a lobby with one team, index 1, whose single member hsidx 7 points at the
            // hero with manidx 7. usingTeamIdx makes that the current team, so that hero leads the
            // board.
            EnterLobbyContext entered = new EnterLobbyContext(new EnterLobbyResultParameter());
            TeamSquadParameter team = new TeamSquadParameter();
            team.teamidx = 1;
            team.herolist.Add(new TeamSquadParameter.TeamNode { hsidx = 7 });
            entered.teams.Add(team);
            entered.usingTeamIdx = 1;
            entered.heroes.Add(new HeroCompanion { manidx = 7, idx = 1001 });
            using (Session session = new Session(entered))
            {
                // the leader's model (the table's Aria), a blank one with no clips
                GameObject leader = new GameObject("Aria");
                leader.AddComponent<Animation>();
                FrameLoop.PutResource("Character/Resource/Aria", leader);
                LobbyUI lobby = session.MainLobby();
                PutPopup<PopupLuckyDice>("UI/Popup/New_PopupLuckyDice", (p, dice) =>
                {
                    dice.UICamera = Scene.Child<Camera>(p, "Camera");
                    dice.DiceCamera = Scene.Child<Camera>(p, "DiceCamera");
                    dice.ObjectCamera = Scene.Child<Camera>(p, "ObjectCamera");
                    dice.BoardTrans = Scene.Child(p, "Camera/Board").transform;
                    // Eleven squares, 0 to 10, each with its reward icon and a trigger at its
                    // base.
                    for (int i = 0; i <= 10; i++)
                    {
                        Scene.Child<UISprite>(p, "Camera/Board/" + i + "/item");
                        Scene.Child<UIEventTrigger>(p, "Camera/Board/" + i + "/bottom");
                    }
                    dice.SpendTrans = Scene.Child(p, "Camera/Spend").transform;
                    Scene.Child<UISprite>(p, "Camera/Spend/icon");
                    Scene.Child<UILabel>(p, "Camera/Spend/value");
                    dice.TimeBoxTrans = Scene.Child(p, "Camera/TimeBox").transform;
                    Scene.Child<UILabel>(p, "Camera/TimeBox/time");
                    dice.LimitCountLabel = Scene.Child<UILabel>(p, "Camera/Limit");
                    dice.DiceObj = new List<GameObject>();
                    dice.DiceTrans = new List<Transform>();
                    // Three dice, each kept both as an object and as its transform in matching
                    // list positions.
                    for (int i = 0; i < 3; i++)
                    {
                        dice.DiceObj.Add(Scene.Child(p, "Dice/" + i));
                        dice.DiceTrans.Add(dice.DiceObj[i].transform);
                    }
                    dice.ResultEffect = Scene.Child(p, "Camera/ResultEffect");
                    Scene.Child<UILabel>(dice.ResultEffect, "result/Label");
                    dice.LeaderObject = Scene.Child(p, "Leader");
                    dice.LeaderObject.AddComponent<TweenPosition>();
                    dice.LeaderObject.AddComponent<TweenRotation>();
                    // PutPrefab returns the registered prefab, so the popup's effect fields point
                    // at the same objects it will load.
                    dice.EffectPlatform = Scene.PutPrefab("Effect/Platform", e => { });
                    dice.EffectDestination = Scene.PutPrefab("Effect/Destination", e => { });
                });
                // the reward popup: the reward's icon (a sprite of an atlas, with the atlas's material) and its text
                Scene.PutPrefab("UI/Popup/New_PopupLuckyDiceReward", p =>
                {
                    Popup reward = p.AddComponent<Popup>();
                    UISprite icon = Scene.Child<UISprite>(p, "Camera/Anchor/ItemPopup/result/item");
                    icon.atlas = Scene.Child<UIAtlas>(p, "Atlas");
                    // The atlas needs a material for the reward icon's material to exist; the test
                    // later reads renderQueue from it.
                    icon.atlas.spriteMaterial = new Material((Shader)null);
                    reward.SetItemPos = new[] { icon.gameObject, Scene.Child<UILabel>(p, "Camera/Anchor/ItemPopup/result/name").gameObject };
                });

                lobby.DiceBtn();
                session.Answered(PacketType.LuckyDice_GetBoardRequestParameter);

                Popup popup = OpenPopup(PopupType.LUCKYDICE);
                // a roll costs gold; square 1 holds the gold the board gives; the free roll is an hour away
                Assert.Equal("top_gold", popup.transform.FindChild("Camera/Spend/icon").GetComponent<UISprite>().spriteName);
                Assert.Equal("Gold1", popup.transform.FindChild("Camera/Board/1/item").GetComponent<UISprite>().spriteName);
                // A square with no reward keeps its sprite name null.
                Assert.Null(popup.transform.FindChild("Camera/Board/2/item").GetComponent<UISprite>().spriteName);
                // The checked prefix allows for a few seconds ticking away; 3725 seconds left, for
                // example, shows as 01:02:05.
                Assert.StartsWith("01:02:0", Text(popup, "Camera/TimeBox/time"));
                Assert.False(Shown(popup, "Camera/Limit"));
                Assert.Empty(FrameLoop.Exceptions);

                // An hour later the roll is free; square 10 gives 300 gold.
                RunSeconds(3726);
                popup.GetComponent<PopupLuckyDice>().SelectPushBtn();
                session.Answered(PacketType.LuckyDice_GoGameRequestParameter);
                // The reward popup opens only after the leader has finished walking, so this waits
                // for a second popup rather than for a fixed number of frames.
                Loopback.RunFramesUntil(() => PopupManager.CurrentPops.Count > 1);

                // Index 1 is the popup opened above the dice board.
                Popup result = PopupManager.CurrentPops[1];
                Assert.Equal(PopupType.LUCKYDICERESULT, result._PType);
                Assert.Equal("Gold1", result.SetItemPos[0].GetComponent<UISprite>().spriteName);
                // Passes only if the reward popup sets a render queue on the icon's material.
                Assert.Equal(3200, result.SetItemPos[0].GetComponent<UISprite>().material.renderQueue);
                // The leader ends exactly on square 10's local position, the square the server
                // drew.
                Assert.Equal(popup.transform.FindChild("Camera/Board/10").localPosition, popup.GetComponent<PopupLuckyDice>().LeaderObject.transform.localPosition);
                Assert.Empty(FrameLoop.Exceptions);
            }
        }

        [Fact]
        public void ThePackageShopButtonFetchesTheMarketsPackagesAndOpensTheShopOnThem()
        {
            using (Session session = new Session())
            {
                // Set before the button is pressed, because the request reads the market type when
                // it is built.
                ApplicationData.MarketType = MktType.GooglePlay;
                LobbyUI lobby = session.MainLobby();
                PutPopup<PopupPackageShop>("UI/Popup/New_PopupPackageShop", (p, shop) =>
                {
                    shop.OpenPage = Scene.Child(p, "Camera/Open");
                    shop.ClosePage = Scene.Child(p, "Camera/Close");
                    shop.PackageListScrollView = Scene.Child<UIScrollView>(p, "Camera/Open/List");
                    shop.PackageListGrid = Scene.Child<UIGrid>(p, "Camera/Open/List/Grid");
                    shop.AutoOpenCheckBoxObj = Scene.Child(p, "Camera/AutoOpen");
                });

                lobby.SelectPackageShopBtn();
                string sent = session.Answered(PacketType.ReformCashShop_GetRequestParameter);

                // The market goes into the request JSON as its enum's integer value.
                Assert.Contains("\"mkt\":" + (int)MktType.GooglePlay, sent);
                Popup popup = OpenPopup(PopupType.PackageShop);
                // a product without a buying limit keeps the shop open
                Assert.Equal(0, Assert.Single(ManagerCS.instance.PackageShopProduct.commoncashlist).buymax);
                Assert.True(popup.GetComponent<PopupPackageShop>().OpenPage.activeSelf);
                Assert.False(popup.GetComponent<PopupPackageShop>().ClosePage.activeSelf);
                Assert.False(popup.GetComponent<PopupPackageShop>().AutoOpenCheckBoxObj.activeSelf);
                Assert.Empty(FrameLoop.Exceptions);
            }
        }

        [Fact]
        public void TheGuildLobbysWorshipButtonOpensWorshipOnTheJournalTheServerSent()
        {
            using (Session session = new Session())
            {
                UIController controller = session.Controller;
                // the guild as GetMyGuildInfo (the guild lobby's entry request) left it
                controller.GetMyGuildInfoResult = new ServerCommon.Guild.GetMyGuildInfoResultParameter();
                Scene.PutPrefab("UI/Lobby/New_GuildUILobby", p =>
                {
                    GuildUILobby guildLobby = p.AddComponent<GuildUILobby>();
                    GameObject panel = Scene.Child(p, "Worship");
                    // The panel starts hidden, so the activeInHierarchy check after the reply
                    // proves the button opened it.
                    panel.SetActive(false);
                    guildLobby.GuildWorship = panel.AddComponent<GuildWorshipUI>();
                    Scene.Child<UIScrollView>(panel, "List");
                    // These fields are not public, so they are wired by reflection on the
                    // component's actual type.
                    SetField(guildLobby.GuildWorship, "gGridParent", Scene.Child<UIGrid>(panel, "List/Grid").gameObject);
                    SetField(guildLobby.GuildWorship, "gState", Scene.Child(panel, "State"));
                    SetField(guildLobby.GuildWorship, "lbWorshipCount", Scene.Child<UILabel>(panel, "Count"));
                    SetField(guildLobby.GuildWorship, "txFreeWorshipValue", Scene.Child<UILabel>(panel, "Free"));
                    SetField(guildLobby.GuildWorship, "txPayWorshipValue", Scene.Child<UILabel>(panel, "Pay"));
                    SetField(guildLobby.GuildWorship, "lbCompensation", Scene.Child<UILabel>(panel, "Compensation"));
                    SetField(guildLobby.GuildWorship, "txFreeWorshipValueType", Scene.Child<UITexture>(panel, "FreeType"));
                    Scene.Child<UISprite>(panel, "FreeType/back");
                    SetField(guildLobby.GuildWorship, "txPayWorshipValueType", Scene.Child<UITexture>(panel, "PayType"));
                    Scene.Child<UISprite>(panel, "PayType/back");
                });
                // ChangeUI creates the guild lobby from the prefab above and keeps it as
                // CurStateObject.
                controller.ChangeUI(UIState.GuildLobby);
                GuildUILobby guild = controller.CurStateObject.GetComponent<GuildUILobby>();

                guild.SelectWorshipBtn();
                // The worship panel fills from the journal list reply: the count line, the free
                // worship value and the empty-state marker.
                session.Answered(PacketType.GuildAdmiration_GetJournalListRequestParameter);

                Assert.True(guild.GuildWorship.gameObject.activeInHierarchy);
                Assert.Equal("Worships left today: 3", guild.GuildWorship.transform.FindChild("Count").GetComponent<UILabel>().text);
                Assert.Equal("x1000", guild.GuildWorship.transform.FindChild("Free").GetComponent<UILabel>().text);
                // no guildmate to worship: the panel says so
                Assert.True(guild.GuildWorship.transform.FindChild("State").gameObject.activeSelf);
                Assert.Empty(FrameLoop.Exceptions);
            }
        }

        [Fact]
        public void TheHeroDungeonsReadyScreenOpensOnTheStageAndItsStartLoadsTheMapTheServerSent()
        {
            using (Session session = new Session())
            {
                UIController controller = session.Controller;
                // An empty player record, so the ready screen's reads of user data find an object.
                ManagerCS.instance.UserData = new PlayerPrimeDesc();
                UIFinaceController topBar = controller.transform.FindChild("TopUI").GetComponent<UIFinaceController>();
                // The ready screen uses the top bar's back button, so one is added under TopUI.
                topBar.BackBtnObj = Scene.Child<UIButton>(controller.gameObject, "TopUI/BackBtn").gameObject;
                Scene.PutPrefab("UI/Lobby/New_ExHeroDungeonReady", p =>
                {
                    ExHeroDungeonReadyUI ready = p.AddComponent<ExHeroDungeonReadyUI>();
                    // An empty team list, so setting up the screen has no team slots to fill.
                    ready.TeamList = new GameObject[0];
                    ready.petIcon = Scene.Child<UIButton>(p, "Pet").gameObject;
                    Scene.Child(p, "Pet/off");
                    ready.RightHeroGrid = Scene.Child<UIGrid>(p, "Available");
                    ready.BottomHeroGrid = Scene.Child<UIGrid>(p, "Heroes");
                    ready.BottomPetGrid = Scene.Child<UIGrid>(p, "Pets");
                    ready.NoHeroLabel = Scene.Child(p, "NoHero");
                    ready.NoPetLabel = Scene.Child(p, "NoPet");
                    ready.HeroBtnOn = Scene.Child(p, "HeroOn");
                    ready.HeroBtnOff = Scene.Child(p, "HeroOff");
                    ready.PetBtnOn = Scene.Child(p, "PetOn");
                    ready.PetBtnOff = Scene.Child(p, "PetOff");
                    ready.AutoTeamSettingBtn = Scene.Child<UIButton>(p, "Auto");
                    ready.EnterCountLabel = Scene.Child<UILabel>(p, "EnterCount");
                });
                // The stage's id, its daily entry limit and how many entries are used; the start
                // request must carry didx.
                HeroDungonRecord stage = new HeroDungonRecord();
                stage.didx = 7001;
                stage.maxentercnt = 3;
                stage.entercnt = 1;

                // as the special dungeon's stage button hands the stage over
                controller.ChangeUI(UIState.ExStageReady, new List<object> { 2, stage });
                // Two frames let the screen finish setting up before it is checked.
                FrameLoop.RunFrames(2);
                ExHeroDungeonReadyUI screen = controller.CurStateObject.GetComponent<ExHeroDungeonReadyUI>();
                // The lobby has no heroes, so the screen shows its no-hero label.
                Assert.True(screen.NoHeroLabel.activeSelf);

                string loaded = null;
                Action<string> onLoaded = name => loaded = name;
                // SceneLoaded belongs to the static frame loop, so the handler is removed in
                // finally even when an assertion fails, and later tests do not fire it.
                FrameLoop.SceneLoaded += onLoaded;
                try
                {
                    // Starting sends the request; the map scene loads only after the reply
                    // arrives, hence the wait until a name has been seen.
                    screen.EXDungeonStart();
                    string sent = session.Answered(PacketType.StartExHeroDungeonRequestParameter);
                    Loopback.RunFramesUntil(() => loaded != null);

                    Assert.Contains("\"didx\":7001", sent);
                    Assert.Equal("Map_ExCave01", loaded);
                    Assert.Equal(GAME_TYPE.EXHERODUNGEON_GAME_TYPE, ManagerCS.instance.GameType);
                }
                finally
                {
                    FrameLoop.SceneLoaded -= onLoaded;
                }
                Assert.Empty(FrameLoop.Exceptions);
            }
        }
    }
}

