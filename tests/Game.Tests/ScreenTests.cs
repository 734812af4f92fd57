using System;
using System.Collections.Generic;
using System.IO;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby's screen router (UIController.ChangeUI) and the screens it opens (the hero power-up's
    // cost, the hero mix, the pet fusion, the awakening), run through the program's own code: screens come from the
    // static-resource bundle Resmanager.Load reads, models from Resources, tables are read from JSON
    // as TableManagerCS reads them, replies from the game-server stand-in.
    public class ScreenTests
    {
        static HeroCompanion Hero(long manidx, int idx, int entStep, int entExp, int c_state = 0)
        {
            HeroCompanion hero = new HeroCompanion();
            hero.manidx = manidx;
            hero.idx = idx;
            hero.entStep = entStep;
            hero.entExp = entExp;
            hero.c_state = c_state;
            return hero;
        }

        [Fact]
        public void ChangeUIOpensTheScreenFromItsPrefabAndLeavesTheLobbyOnTheBackHistory()
        {
            UIController controller = Scene.MakeLobby(new EnterLobbyContext(new EnterLobbyResultParameter()));
            GameObject prefab = Scene.PutPrefab("UI/Lobby/New_PostBox", Scene.PostBox);
            controller.PostBoxMessage = new GetMessageBoxContentsResultParameter();

            controller.ChangeUI(UIState.PostBox);

            Assert.Equal(UIState.PostBox, controller.State);
            Assert.Equal(UIState.MainLobby, controller.LastState);
            Assert.Equal(UIState.MainLobby, controller.PreState.Peek());
            GameObject screen = controller.CurStateObject;
            Assert.NotNull(screen);
            Assert.NotSame(prefab, screen);
            Assert.Equal("New_PostBox(Clone)", screen.name);
            Assert.True(screen.activeInHierarchy);
            Assert.NotNull(screen.GetComponent<PostBoxUI>());
            // The post box has no money bar of its own: the lobby's TopUI one serves it.
            Assert.Same(controller.transform.FindChild("TopUI").GetComponent<UIFinaceController>(), controller._FinaceObject);
            Assert.Equal(new Vector3(0f, -32f, 0f), controller.TopUIObject.transform.localPosition);
        }

        [Fact]
        public void ChangeUIClearsScreenMarksPassesTheStackHidesTheTopBarAndCallsBackOnce()
        {
            EnterLobbyContext lobby = new EnterLobbyContext(new EnterLobbyResultParameter());
            lobby.heroes.Add(Hero(1, 1001, 0, 0, 8));
            lobby.heroes.Add(Hero(2, 1002, 0, 0, 5));
            UIController controller = Scene.MakeLobby(lobby);
            Scene.PutPrefab("UI/Lobby/New_PostBox", Scene.PostBox);
            controller.PostBoxMessage = new GetMessageBoxContentsResultParameter();
            Scene.PutPrefab("UI/Lobby/New_GuildWarMap", p => { });
            controller.ChangeUI(UIState.PostBox);
            int called = 0;
            controller.changedlg = () => called++;

            controller.ChangeUI(UIState.GuildWarLobby, null, true);

            // 8 marks a hero picked on the last screen; 5 is no such mark and stays.
            Assert.Equal(0, lobby.heroes[0].c_state);
            Assert.Equal(5, lobby.heroes[1].c_state);
            Assert.Equal(UIState.GuildWarLobby, controller.State);
            Assert.Equal(UIState.PostBox, controller.LastState);
            Assert.Equal(new[] { UIState.MainLobby }, controller.PreState.ToArray());
            Assert.Equal(new Vector3(10000f, 0f, 0f), controller.TopUIObject.transform.localPosition);
            Assert.Equal(1, called);
            Assert.Null(controller.changedlg);
            Assert.Empty(FrameLoop.Exceptions);
        }

        [Fact]
        public void LeavingAScreenDestroysItButOnlyHidesTheStoredTeamPanel()
        {
            UIController controller = Scene.MakeLobby(new EnterLobbyContext(new EnterLobbyResultParameter()));
            // The lobby has entered already (its Start sent the lobby request); frames run its coroutines.
            controller.enabled = false;
            Scene.PutPrefab("UI/Lobby/New_PostBox", Scene.PostBox);
            controller.PostBoxMessage = new GetMessageBoxContentsResultParameter();
            Scene.PutPrefab("UI/Lobby/New_EquipEX", p => { });
            Scene.PutPrefab("UI/Lobby/New_TeamManagement", p => p.AddComponent<NewTeamManagement>());
            controller.ChangeUI(UIState.PostBox);
            GameObject postBox = controller.CurStateObject;

            controller.ChangeUI(UIState.EquipEX, new List<object> { 7, 70L });
            FrameLoop.RunFrame();
            Assert.True(postBox == null);
            Assert.Equal(7, controller.CurrentSelectIdx);
            Assert.Equal(70L, controller.CurrentSelectUIdx);

            // The team panel is made once under UIStorage and kept; ChangeUI(TeamManagement) shows it.
            GameObject panel = controller.UIStorageObject.TeamManagement;
            Assert.Same(controller.UIStorageObject.transform, panel.transform.parent);
            Assert.False(panel.activeSelf);
            panel.SetActive(true);
            controller.CurStateObject = panel;
            controller.State = UIState.TeamManagement;

            controller.ChangeUI(UIState.PostBox);
            FrameLoop.RunFrames(3);

            Assert.True(panel != null);
            Assert.False(panel.activeSelf);
            Assert.Same(panel, controller.UIStorageObject.TeamManagement);
            Assert.Equal("New_PostBox(Clone)", controller.CurStateObject.name);
            Assert.Empty(FrameLoop.Exceptions);
        }

        [Fact]
        public void BackWaitsForTheSwitchToSettleThenReturnsWithoutPushing()
        {
            UIController controller = Scene.MakeLobby(new EnterLobbyContext(new EnterLobbyResultParameter()));
            controller.enabled = false;
            UIFinaceController topBar = controller.transform.FindChild("TopUI").GetComponent<UIFinaceController>();
            topBar.BackBtnObj = new GameObject("BackBtn");
            topBar.BackBtnObj.AddComponent<UIButton>();
            Scene.PutPrefab("UI/Lobby/New_PostBox", Scene.PostBox);
            controller.PostBoxMessage = new GetMessageBoxContentsResultParameter();
            Scene.PutPrefab("UI/Lobby/New_EquipEX", p => { });
            Scene.PutPrefab("UI/Lobby/New_CharacterDetailRenewal", p => { });
            Scene.PutPrefab("UI/Lobby/PetDetailRenewal", p => { });
            controller.ChangeUI(UIState.PostBox);
            controller.ChangeUI(UIState.EquipEX, new List<object> { 7, 70L });

            controller.PopUI();
            Assert.Equal(UIState.EquipEX, controller.State);

            FrameLoop.RunFrames(2);
            controller.PopUI();

            Assert.Equal(UIState.PostBox, controller.State);
            Assert.Equal(UIState.EquipEX, controller.LastState);
            Assert.Equal(new[] { UIState.MainLobby }, controller.PreState.ToArray());
            Assert.Equal("New_PostBox(Clone)", controller.CurStateObject.name);
            controller.ChangeUI(UIState.EquipEX);
            Assert.Equal(new[] { UIState.PostBox, UIState.MainLobby }, controller.PreState.ToArray());
            Assert.Empty(FrameLoop.Exceptions);
        }

        // The table bundle (slot 88) that TableManagerCS reads its tables from, a folder here, as JSON.
        static void ScreenTables()
        {
            ManagerCS.instance.Asset_Datas[88] = new WWW("file://" + Path.Combine(AppContext.BaseDirectory, "Data", "screens")).assetBundle;
            ApplicationData.bBinaryTableLoad = false;
            TableManagerCS.instance.DestroyInstance();
        }

        // A model where the engine holds it (Resources): a blank one, an animated object with no clips (no art ships).
        static void PutModel(string path)
        {
            GameObject model = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            model.AddComponent<Animation>();
            FrameLoop.PutResource(path, model);
        }

        // A screen's model view: the place its model stands.
        static CharModelViewUI ModelView(GameObject screen)
        {
            CharModelViewUI view = Child<CharModelViewUI>(screen, "ModelView");
            view.CharPosition = Child<Transform>(view.gameObject, "CharPosition").gameObject;
            return view;
        }

        // A hero icon (the material grid's cell and the slots' icon): the state ribbon a pick shows, tapped as a button.
        static void BuildHeroIcon(GameObject icon)
        {
            NewIconManage manage = icon.AddComponent<NewIconManage>();
            icon.AddComponent<UIButton>();
            manage.StateSprite = Child<UISprite>(icon, "State");
            manage.StateLabel = Child<UILabel>(manage.StateSprite.gameObject, "Label");
        }

        static T Child<T>(GameObject parent, string name) where T : Component
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child.AddComponent<T>();
        }

        // The power-up screen's prefab: the material grid, the six slots ("1".."6"), the labels the cost and
        // the exp go on, and the model view.
        static void BuildPowerUp(GameObject screen, GameObject icon)
        {
            NewPowerUPUI ui = screen.AddComponent<NewPowerUPUI>();
            ui.HeroIconLoad = icon;
            ui.HeroGrid = Child<UIReuseGrid>(screen, "HeroGrid");
            ui.HeroGrid.CellPrefab = icon;
            ui.HeroSortUnObj = new[] { Child<Transform>(screen, "SortAll").gameObject };
            ui.PowerUPIcons = new List<GameObject>();
            for (int i = 1; i <= 6; i++)
                ui.PowerUPIcons.Add(Child<Transform>(screen, i.ToString()).gameObject);
            ui.ModelView = ModelView(screen);
            ui.Star = Child<UISprite>(screen, "Star");
            ui.MoneyLabel = Child<UILabel>(screen, "Money");
            ui.PowerExpLabel = Child<UILabel>(screen, "Exp");
            ui.PowerLevelLabel = Child<UILabel>(screen, "Level");
            ui.ExpectLabel = Child<UILabel>(screen, "Expect");
            ui.ExpectArrow = Child<Transform>(screen, "ExpectArrow").gameObject;
            ui.ExpBar = Child<UISlider>(screen, "ExpBar");
        }

        // The power-up screen opened as the hero screen opens it (ChangeUI(PowerUP) with the hero's index and
        // manidx), its model a blank one where the engine holds hero models (no art ships), then the first
        // `cards` heroes of the material grid tapped; a discount rate above 0 runs a festival discounting power-ups.
        static NewPowerUPUI OpenPowerUp(HeroCompanion target, int cards, int discountRate = 0)
        {
            EnterLobbyContext lobby = new EnterLobbyContext(new EnterLobbyResultParameter());
            lobby.heroes.Add(target);
            for (int i = 0; i < cards; i++)
                lobby.heroes.Add(Hero(100 + i, 1002, 0, 0));
            UIController controller = Scene.MakeLobby(lobby);
            // The lobby has entered already (its Start sent the lobby request), and its entry shares its hero list with the hero-list result.
            controller.enabled = false;
            controller.GetHeroList.heroes = lobby.heroes;
            Scene.BackButton(controller);
            if (discountRate > 0)
            {
                DiscountFestival festival = new DiscountFestival();
                festival.startDate = DateTime.Now.AddHours(-1);
                festival.endDate = DateTime.Now.AddHours(1);
                DiscountContent discount = new DiscountContent();
                discount.category = DiscountCategory.HERO;
                discount.protocol_id = PacketType.EnchantingHeroRequestParameter;
                discount.discountrate = discountRate;
                festival.contents.Add(discount);
                ManagerCS.instance.DiscountFestivalList.Add(festival);
            }
            ScreenTables();
            PutModel("Character/Resource/Target");
            GameObject icon = Scene.PutPrefab("UI/Icon/HeroIcon", BuildHeroIcon);
            Scene.PutPrefab("UI/Lobby/New_PowerUP", p => BuildPowerUp(p, icon));

            controller.ChangeUI(UIState.PowerUP, new List<object> { target.idx, target.manidx });
            FrameLoop.RunFrames(2);

            NewPowerUPUI screen = controller.CurStateObject.GetComponent<NewPowerUPUI>();
            for (int i = 0; i < cards; i++)
                screen.HeroGrid.CellListData[i].SendMessage("OnClick");
            Assert.Empty(FrameLoop.Exceptions);
            return screen;
        }

        // The cost: the table's gold per card at the hero's next step, times the cards in the slots, less the
        // running discount; and the step the cards' exp would reach.
        [Fact]
        public void PowerUpCostIsTheNextStepsGoldPerCardTimesTheCardsLessTheDiscount()
        {
            NewPowerUPUI screen = OpenPowerUp(Hero(1, 1001, 1, 10), 3, 20);

            // Step 1 going to 2 costs 500 a card, 1500 for three, 1200 less 20 %; three cards of
            // (40 * 100 / 100) exp bring 10 + 120 = 130: step 2 (100) with 30 over, against 150 for step 3.
            Assert.Equal("1200", screen.MoneyLabel.text);
            Assert.True(screen.ExpectLabel.gameObject.activeSelf);
            Assert.Equal("30/150", screen.PowerExpLabel.text);
            Assert.Equal("Target", screen.ModelView.CharPosition.transform.GetChild(0).name);
        }

        [Fact]
        public void PowerUpOfAHeroAtItsLastStepCostsNothingAndShowsTheMaxMark()
        {
            NewPowerUPUI screen = OpenPowerUp(Hero(1, 1001, 3, 0), 1);

            // Three NORMAL steps in the table: no fourth to buy (the SUPER row does not count).
            Assert.Equal("0", screen.MoneyLabel.text);
            Assert.False(screen.ExpectLabel.gameObject.activeSelf);
            Assert.Equal(SSLocalization.Format("heroInfo", 4), screen.PowerExpLabel.text);
            Assert.Equal(1f, screen.ExpBar.value);
        }

        // The hero-mix screen's prefab: a grid per recipe plan, the main slot (a plan's icon), the grade tabs, the material button.
        static void BuildHeroMix(GameObject screen)
        {
            HeroMixRenewalUI ui = screen.AddComponent<HeroMixRenewalUI>();
            ui.HeroGroupGrid.Add(Child<UIGrid>(screen, "Grid"));
            GameObject main = Child<Transform>(screen, "MainIcon").gameObject;
            BuildHeroMixIcon(main);
            ui.MainIcon = main.GetComponent<HeroMixInfo>();
            for (int i = 0; i < 3; i++)
                ui.TabToggle.Add(Child<UIToggle>(screen, "Tab" + i));
            ui.MaterialAddBtn = Child<Transform>(screen, "MaterialAddBtn").gameObject;
            Child<Transform>(ui.MaterialAddBtn, "black");
        }

        // A plan's icon (UI/Icon/IconHeroMix): the hero's picture, background and stars, the complete marks.
        static void BuildHeroMixIcon(GameObject icon)
        {
            HeroMixInfo info = icon.AddComponent<HeroMixInfo>();
            icon.AddComponent<UIButton>();
            info.characterIcon = Child<UITexture>(icon, "Picture");
            info.heroBackgroundSprite = Child<UISprite>(icon, "Back");
            info.heroStarSprite = Child<UISprite>(icon, "Star");
            info.completeObj = Child<Transform>(icon, "Complete").gameObject;
            info.deSelectObj = Child<Transform>(icon, "DeSelect").gameObject;
        }

        // The lobby's hero-mix button (ChangeUI2(HeroMix)) asks the server for the plans; the reply opens the screen,
        // on the first open with no main hero chosen yet, and the screen binds the top bar's back button to its back.
        [Fact]
        public void HeroMixOpensFromThePlanListReplyWithNoMainHeroAndBindsTheBackButton()
        {
            UIController controller = Scene.MakeLobby(new EnterLobbyContext(new EnterLobbyResultParameter()));
            StringWriter log = new StringWriter();
            GameServer.StandInServer server = Scene.StartServer("replies", log);
            try
            {
                // The lobby's Start (entering the lobby) stops at the chat prefab, not put here: not what is tested;
                // its Update, which opens the screen once the server's plans are in, runs from then on.
                FrameLoop.RunFrame();
                FrameLoop.Exceptions.Clear();
                UIButton back = Scene.BackButton(controller);
                ScreenTables();
                Scene.PutPrefab("UI/Icon/IconHeroMix", BuildHeroMixIcon);
                Scene.PutPrefab("UI/Lobby/New_HeroMixRenewal", BuildHeroMix);

                controller.ChangeUI2(UIState.HeroMix);
                Scene.RunFramesUntilReplied(log, "HeroAscension_GetPlanList_Result");

                Assert.Empty(FrameLoop.Exceptions);
                Assert.Equal(UIState.HeroMix, controller.State);
                HeroMixRenewalUI screen = controller.CurStateObject.GetComponent<HeroMixRenewalUI>();
                HeroMixInfo plan = screen.HeroGroupGrid[0].GetComponentInChildren<HeroMixInfo>();
                Assert.Equal(1001, plan.HeroBases.uidx);
                Assert.Equal(3, plan.MaxCount);
                Assert.True(screen.MaterialAddBtn.transform.FindChild("black").gameObject.activeSelf);

                EventDelegate bound = Assert.Single(back.onClick);
                Assert.Same(screen, bound.target);
                Assert.Equal("SelectBackBtn", bound.methodName);
            }
            finally
            {
                server.Stop();
            }
        }

        static ServerCommon.Pets.PetCompanion Pet(long manidx, int idx, int lv)
        {
            ServerCommon.Pets.PetCompanion pet = new ServerCommon.Pets.PetCompanion();
            pet.manidx = manidx;
            pet.idx = idx;
            pet.lv = lv;
            return pet;
        }

        // A pet icon (the grid's cell and the material's slot): every widget SetPet fills, the state ribbon.
        static void BuildPetIcon(GameObject icon)
        {
            BuildHeroIcon(icon);
            NewIconManage manage = icon.GetComponent<NewIconManage>();
            manage.Name = Child<UILabel>(icon, "Name");
            manage.Grade = Child<UISprite>(icon, "Grade");
            manage.Power = Child<UILabel>(icon, "Power");
            manage.Level = Child<UILabel>(icon, "Level");
            manage.MaxLevel = Child<Transform>(icon, "MaxLevel").gameObject;
            manage.IconPicture = Child<IconLoad>(icon, "Picture");
            manage.IconPicture.ut = manage.IconPicture.gameObject.AddComponent<UITexture>();
            manage.IconBack = Child<UISprite>(icon, "Back");
            manage.heroType = Child<UISprite>(icon, "Type");
        }

        // The pet fusion screen's prefab: the material grid, the material's slot, the model view, the input hold.
        static void BuildPetFusion(GameObject screen, GameObject icon)
        {
            PetFusionUI ui = screen.AddComponent<PetFusionUI>();
            ui.PetGrid = Child<UIReuseGrid>(screen, "PetGrid");
            ui.PetGrid.CellPrefab = icon;
            ui.FusionIcon = Child<Transform>(screen, "FusionIcon").gameObject;
            BuildPetIcon(ui.FusionIcon);
            ui.ModelView = ModelView(screen);
            ui.HoldCollider = Child<Transform>(screen, "HoldCollider").gameObject;
            ui.HoldCollider.SetActive(false);
        }

        // The pet fusion's popups: the ready popup (the two pets' icons, its OK button) and the result's (the new
        // pet's model and name with its grade's stars, the trigger that closes it).
        static void BuildPetFusionPopups()
        {
            Scene.PutPrefab("UI/Popup/New_PopupPetFusionReady", p =>
            {
                Popup popup = p.AddComponent<Popup>();
                popup.SetItemPos = new[] { Child<Transform>(p, "Left").gameObject, Child<Transform>(p, "Right").gameObject };
                popup.LeftBtn = Child<UIButton>(p, "OK").gameObject;
            });
            Scene.PutPrefab("UI/Popup/New_PopupPetFusion", p =>
            {
                Popup popup = p.AddComponent<Popup>();
                popup.ModelView = ModelView(p);
                popup.SubText = new[] { Child<UILabel>(p, "Name") };
                Child<UISprite>(popup.SubText[0].gameObject, "4").gameObject.SetActive(false);
                popup.SetItemPos = new[] { Child<Transform>(p, "Pet").gameObject, Child<UIEventTrigger>(p, "OK").gameObject };
            });
        }

        // The pet detail's fusion (PetFusionState.Fusion, then ChangeUI(PetFusion) with the pet): the grid offers the
        // pets of the grade at their top level, the player taps one and fuses; the ready popup's OK sends it, the
        // server's reply (a new pet for both) goes into the lobby's pet list, its popup shows the new pet and the
        // screen goes on with it once that is closed.
        [Fact]
        public void PetFusionFusesThePetWithTheMaterialPickedAndTakesTheNewPetIntoThePetList()
        {
            EnterLobbyContext lobby = new EnterLobbyContext(new EnterLobbyResultParameter());
            lobby.petList.Add(Pet(11, 501, 30));
            lobby.petList.Add(Pet(12, 502, 30));
            lobby.petList.Add(Pet(13, 502, 10));
            UIController controller = Scene.MakeLobby(lobby);
            controller.enabled = false;
            StringWriter log = new StringWriter();
            GameServer.StandInServer server = Scene.StartServer("replies", log);
            // the pet collection as the lobby fetched it (none collected)
            NetworkStorageCS.SetGetHeroCollections(new GetHeroCollectionsResultParameter());
            try
            {
                Scene.BackButton(controller);
                ScreenTables();
                PutModel("Pet/Resource/Cat");
                PutModel("Pet/Resource/Lion");
                GameObject icon = Scene.PutPrefab("UI/Icon/PetIcon", BuildPetIcon);
                Scene.PutPrefab("UI/Icon/IconHero", p => { BuildPetIcon(p); p.AddComponent<BoxCollider>(); });
                // the title loaded the icon prefabs
                ManagerCS.instance.LoadIconObject();
                Scene.PutPrefab("UI/Lobby/New_PetFusion", p => BuildPetFusion(p, icon));
                BuildPetFusionPopups();
                controller.PetFusionState = PetFusionState.Fusion;
                controller.ChangeUI(UIState.PetFusion, new List<object> { 501, 11L });
                FrameLoop.RunFrames(2);
                PetFusionUI screen = controller.CurStateObject.GetComponent<PetFusionUI>();

                // Only pet 12 is of the grade at its top level (13 is below it).
                Assert.Equal(new[] { 12L }, screen.PetGrid.DataList.ConvertAll(row => row.petCompanionData.manidx));
                screen.PetGrid.CellListData[0].SendMessage("OnClick");
                Assert.True(screen.FusionIcon.activeSelf);
                screen.FusionBtn();
                Popup ready = GameObject.Find("New_PopupPetFusionReady(Clone)").GetComponent<Popup>();
                Assert.Equal(11L, ready.SetItemPos[0].GetComponentInChildren<NewIconManage>().petManidx);
                Assert.Equal(12L, ready.SetItemPos[1].GetComponentInChildren<NewIconManage>().petManidx);
                EventDelegate.Execute(ready.LeftBtn.GetComponent<UIButton>().onClick);
                Scene.RunFramesUntilReplied(log, "Pet_Fusion_Result");

                Assert.Empty(FrameLoop.Exceptions);
                Popup result = GameObject.Find("New_PopupPetFusion(Clone)").GetComponent<Popup>();
                Assert.Equal("Lion", result.SubText[0].text);
                Assert.True(result.SubText[0].transform.FindChild("4").gameObject.activeSelf);
                EventDelegate.Execute(result.SetItemPos[1].GetComponent<UIEventTrigger>().onClick);
                FrameLoop.RunFrame();
                Assert.True(result == null);
                Assert.Contains("Pet_Fusion_Request {\"petmanidxlist\":[11,12],\"bSetTeam\":false,", Scene.Text(log));
                List<long> pets = lobby.petList.ConvertAll(row => row.manidx);
                pets.Sort();
                Assert.Equal(new[] { 13L, 21L }, pets);
                ServerCommon.Pets.PetCompanion fused = lobby.petList.Find(row => row.manidx == 21);
                Assert.Equal(601, fused.idx);
                Assert.Same(fused, screen.SelectedPet);
                Assert.Equal(21L, controller.DetailPetManIdx);
                Assert.False(screen.HoldCollider.activeSelf);
            }
            finally
            {
                server.Stop();
                NetworkStorageCS.SetGetHeroCollections(null);
            }
        }

        // A material's icon with its count (UI/Icon/IconGauge): the picture, the background, the gauge and its label.
        static void BuildGaugeIcon(GameObject icon)
        {
            icon.AddComponent<IconLoad>().ut = icon.AddComponent<UITexture>();
            icon.AddComponent<UIEventTrigger>();
            Scene.Child<UISprite>(icon, "IconBack");
            Scene.Child<UIProgressBar>(icon, "IconBack/gauge");
            Scene.Child<UILabel>(icon, "IconBack/gauge/value");
        }

        // The common popup (UI/Popup/PopupCommon1): the message, the small bubble, OK on the left, cancel on the right.
        static void BuildCommonPopup(GameObject p)
        {
            Popup popup = p.AddComponent<Popup>();
            popup.PopupText = Child<UILabel>(p, "Label");
            popup.SmallPop = Child<Transform>(p, "SmallPop").gameObject;
            popup.CenterBtn = Child<UIButton>(p, "CenterBtn").gameObject;
            popup.LeftBtn = Child<UIButton>(p, "LeftBtn").gameObject;
            popup.RightBtn = Child<UIButton>(p, "RightBtn").gameObject;
            Child<Camera>(p, "Camera");
        }

        // The awaken screen's prefab: the hero's and the next hero's model views and the effect's own (the screen's),
        // the material slot, the cost, the parts the effect hides and shows, the buttons, the input hold.
        static void BuildAwaken(GameObject screen)
        {
            Func<string, GameObject> part = name => Child<Transform>(screen, name).gameObject;
            AwakenUI ui = screen.AddComponent<AwakenUI>();
            screen.AddComponent<CharModelViewUI>().CharPosition = part("CharPosition");
            ui.LeftChar = ModelView(screen);
            ui.RightChar = ModelView(screen);
            ui.MaterialIconPos = new[] { part("Material") };
            ui.RewardIcon = Child<UISprite>(screen, "RewardIcon");
            ui.RewardValue = Child<UILabel>(screen, "RewardValue");
            ui.UiObjects = new[] { part("Ui") };
            ui.EffectObject = part("Effect");
            ui.EffectObject.SetActive(false);
            ui.SixObjects = new[] { part("Six") };
            ui.SevenObjects = new[] { part("Seven") };
            ui.SevenObjects[0].SetActive(false);
            ui.AnimationLabel = Child<UILabel>(screen, "Name");
            ui.HoldCollider = part("HoldCollider");
            ui.MaterialShopBtnObj = part("MaterialShopBtn");
            ui.AwakenBtnObj = part("AwakenBtn");
            ui.AwakenDiscountObj = part("AwakenDiscount");
            ui.AwakenBtnOriginPos = part("AwakenBtnOrigin").transform;
            ui.AwakenBtnMaterialPos = part("AwakenBtnMaterial").transform;
        }

        // The hero detail's awaken (ChangeUI(Awaken) with the hero, its five stones held): the awaken button's popup,
        // confirmed, sends the awakening and holds the screen's input; the hold stays on each frame while the server's
        // answer is awaited and while its effect plays, and comes off once the effect shows the awakened hero.
        [Fact]
        public void AwakenHoldsTheScreensInputWhileTheReplyIsAwaitedAndItsEffectPlays()
        {
            EnterLobbyContext lobby = new EnterLobbyContext(new EnterLobbyResultParameter());
            lobby.heroes.Add(Hero(1, 1001, 1, 0));
            ItemArticle stones = new ItemArticle();
            stones.manidx = 301;
            stones.idx = 9001;
            stones.cnt = 5;
            lobby.heroMaterialList.Add(stones);
            lobby.finance.gold = 5000;
            UIController controller = Scene.MakeLobby(lobby);
            controller.enabled = false;
            StringWriter log = new StringWriter();
            GameServer.StandInServer server = Scene.StartServer("replies", log);
            ChattingConnection chatBefore = NetworkCS.ChatServer;
            try
            {
                // The lobby has entered already: its hero list, the gold on its top bar, its chat connection (not logged in).
                controller.GetHeroList.heroes = lobby.heroes;
                controller.transform.FindChild("TopUI").GetComponent<UIFinaceController>().SetFinace(lobby.finance);
                NetworkCS.ChatServer = ChattingConnection.instance;
                Scene.BackButton(controller);
                ScreenTables();
                PutModel("Character/Resource/Target");
                PutModel("Character/Resource/Awakened");
                Scene.PutPrefab("UI/Icon/IconGauge", BuildGaugeIcon);
                Scene.PutPrefab("UI/Popup/PopupCommon1", BuildCommonPopup);
                Scene.PutPrefab("UI/Lobby/New_Awaken", BuildAwaken);
                controller.ChangeUI(UIState.Awaken, new List<object> { 1001, 1L });
                FrameLoop.RunFrames(2);
                AwakenUI screen = controller.CurStateObject.GetComponent<AwakenUI>();

                screen.AwakenBtn();
                Assert.Single(PopupManager.CurrentPops).LeftBtn.SendMessage("OnClick");
                // each frame, the request awaited, then its effect, until the effect shows the awakened hero
                bool held = true;
                Loopback.RunFramesUntil(() =>
                {
                    if (screen.SevenObjects[0].activeSelf)
                        return true;
                    held &= screen.HoldCollider.activeSelf && ManagerCS.instance.IsLock && controller.BackBtnHold;
                    return false;
                });

                Assert.Empty(FrameLoop.Exceptions);
                Assert.Contains("HeroAwakening_DoAwakeRequestParameter {\"heromanidx\":1,", Scene.Text(log));
                Assert.True(screen.EffectObject.activeSelf);
                Assert.True(held);
                Assert.False(screen.HoldCollider.activeSelf || ManagerCS.instance.IsLock || controller.BackBtnHold || controller.TopUIBtnHold);
                Assert.Equal(1101, controller.GetHeroList.heroes[0].idx);
            }
            finally
            {
                server.Stop();
                NetworkCS.ChatServer = chatBefore;
                PopupManager.CurrentPops.Clear();
            }
        }
    }
}
