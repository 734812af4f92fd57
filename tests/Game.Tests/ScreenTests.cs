using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby's screen router (UIController.ChangeUI) and the hero power-up screen's cost, run
    // through the program's own code: screens come from the static-resource bundle Resmanager.Load
    // reads, tables are read from JSON as TableManagerCS reads them.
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

        // The power-up screen's cost: the table's gold per card at the hero's next step, times the
        // cards in the slots, less the running discount; and the step the cards' exp would reach.
        static NewPowerUPUI PowerUpScreen(UIController controller, HeroCompanion target, int cards)
        {
            // the table bundle (slot 88) that TableManagerCS reads its tables from, a folder here, as JSON
            ManagerCS.instance.Asset_Datas[88] = new WWW("file://" + Path.Combine(AppContext.BaseDirectory, "Data", "screens")).assetBundle;
            ApplicationData.bBinaryTableLoad = false;
            TableManagerCS.instance.DestroyInstance();
            controller.GetHeroList.heroes.Add(target);

            NewPowerUPUI screen = new GameObject("New_PowerUP").AddComponent<NewPowerUPUI>();
            screen.companionData = target;
            screen.MoneyLabel = new GameObject("Money").AddComponent<UILabel>();
            screen.PowerExpLabel = new GameObject("Exp").AddComponent<UILabel>();
            screen.PowerLevelLabel = new GameObject("Level").AddComponent<UILabel>();
            screen.ExpectLabel = new GameObject("Expect").AddComponent<UILabel>();
            screen.ExpectArrow = new GameObject("ExpectArrow");
            screen.ExpBar = new GameObject("ExpBar").AddComponent<UISlider>();
            screen.PowerUPIcons = new List<GameObject>();
            for (int i = 0; i < 6; i++)
            {
                GameObject slot = new GameObject((i + 1).ToString());
                NewIconManage icon = slot.AddComponent<NewIconManage>();
                slot.SetActive(i < cards);
                if (i < cards)
                {
                    HeroCompanion card = Hero(100 + i, 1002, 0, 0);
                    controller.GetHeroList.heroes.Add(card);
                    icon.heroManidx = card.manidx;
                }
                screen.PowerUPIcons.Add(slot);
            }
            return screen;
        }

        [Fact]
        public void PowerUpCostIsTheNextStepsGoldPerCardTimesTheCardsLessTheDiscount()
        {
            UIController controller = Scene.MakeLobby(new EnterLobbyContext(new EnterLobbyResultParameter()));
            NewPowerUPUI screen = PowerUpScreen(controller, Hero(1, 1001, 1, 10), 3);
            ManagerCS.instance.CurDiscountContent = null;

            screen.CalcExp();

            // Step 1 going to 2 costs 500 a card; three cards of (40 * 100 / 100) exp bring
            // 10 + 120 = 130: step 2 (100) with 30 over, against 150 for step 3.
            Assert.Equal("1500", screen.MoneyLabel.text);
            Assert.True(screen.ExpectLabel.gameObject.activeSelf);
            Assert.Equal("30/150", screen.PowerExpLabel.text);

            DiscountContent discount = new DiscountContent();
            discount.discountrate = 20;
            ManagerCS.instance.CurDiscountContent = discount;
            screen.CalcExp();
            Assert.Equal("1200", screen.MoneyLabel.text);
        }

        [Fact]
        public void PowerUpOfAHeroAtItsLastStepCostsNothingAndShowsTheMaxMark()
        {
            UIController controller = Scene.MakeLobby(new EnterLobbyContext(new EnterLobbyResultParameter()));
            NewPowerUPUI screen = PowerUpScreen(controller, Hero(1, 1001, 3, 0), 1);
            ManagerCS.instance.CurDiscountContent = null;

            screen.CalcExp();

            // Three NORMAL steps in the table: no fourth to buy (the SUPER row does not count).
            Assert.Equal("0", screen.MoneyLabel.text);
            Assert.False(screen.ExpectLabel.gameObject.activeSelf);
            Assert.Equal(SSLocalization.Format("heroInfo", 4), screen.PowerExpLabel.text);
            Assert.Equal(1f, screen.ExpBar.value);
        }
    }
}
