using System;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ManagerCSRulesTests
    {
        // The replay recorder reports ManagerCS.instance.UserDataLv: the level of the player's
        // current level status, following it when the status changes.
        [Fact]
        public void UserDataLvFollowsThePlayersLevelStatus()
        {
            FrameLoop.Reset();
            try
            {
                ManagerCS manager = ManagerCS.instance;
                manager.curPlayerLevelStatus.curLv = 12;
                Assert.Equal(12, manager.UserDataLv);

                manager.curPlayerLevelStatus = new ServerCommon.PlayingPlayerLevelStatus();
                manager.curPlayerLevelStatus.curLv = 31;
                Assert.Equal(31, ManagerCS.instance.UserDataLv);

                manager.curPlayerLevelStatus = null;
                Assert.Equal(0, manager.UserDataLv);
            }
            finally
            {
                FrameLoop.Reset();
            }
        }

        // A screen asks for the discount of its action (SetDiscountEventInfo): the running festival's content of
        // that category and protocol, none once the festival is over; when the server answers that the client's
        // discount is out of date (IsDiscountEventSync), its festival replaces the client's and the screen redoes.
        [Fact]
        public void DiscountOfAnActionComesFromTheRunningFestivalAndTheServersReplacesIt()
        {
            FrameLoop.Reset();
            try
            {
                ManagerCS manager = ManagerCS.instance;
                DateTime now = DateTime.Now;
                manager.DiscountFestivalList.Add(Festival(1, now.AddDays(-3), now.AddDays(-1), 50));
                manager.DiscountFestivalList.Add(Festival(2, now.AddHours(-1), now.AddHours(1), 20));

                manager.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.EnchantingHeroRequestParameter);
                Assert.Equal(2, ManagerCS.Getdfevtidx());
                Assert.Equal(1200, manager.GetDiscountPrice(1500));

                manager.SetDiscountEventInfo(DiscountCategory.EQUIP, PacketType.EnchantingHeroRequestParameter);
                Assert.False(ManagerCS.GetbProgressDF());
                Assert.Equal(1500, manager.GetDiscountPrice(1500));

                manager.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.EnchantingHeroRequestParameter);
                Assert.True(manager.IsDiscountEventSync(DiscountCategory.HERO, PacketType.EnchantingHeroRequestParameter, true, null));
                int redone = 0;
                DiscountFestival server = Festival(2, default(DateTime), default(DateTime), 10);
                server.RemainTimeSec = 600;
                Assert.False(manager.IsDiscountEventSync(DiscountCategory.HERO, PacketType.EnchantingHeroRequestParameter, false, server, () => redone++));
                Assert.Equal(1, redone);
                Assert.Equal(1350, manager.GetDiscountPrice(1500));

                Assert.False(manager.IsDiscountEventSync(DiscountCategory.HERO, PacketType.EnchantingHeroRequestParameter, false, null));
                Assert.Equal(1500, manager.GetDiscountPrice(1500));
            }
            finally
            {
                FrameLoop.Reset();
            }
        }

        // Auto combat and auto skill are switched on per game mode and saved; the next battle of that mode
        // (InitInGameSetting, after a restart too) starts with them on, a battle of another mode with them off.
        [Fact]
        public void AutoModesSavedForAGameModeComeBackInItsNextBattle()
        {
            FrameLoop.Reset();
            try
            {
                ManagerCS manager = ManagerCS.instance;
                manager.AddAutoCombatList(GAME_TYPE.ADVENTURE_GAME_TYPE);
                manager.AddAutoSkillList(GAME_TYPE.PVP_GAME_TYPE);
                manager.SaveAutoMoveMode();
                manager.SaveAutoSkillMode();

                FrameLoop.Reset();
                manager = ManagerCS.instance;
                manager.InitInGameSetting(GAME_TYPE.ADVENTURE_GAME_TYPE);
                Assert.True(manager.IsAutoMoveMode);
                Assert.False(manager.IsAutoSkillMode);
                Assert.Equal(GAME_TYPE.ADVENTURE_GAME_TYPE, manager.GameType);

                manager.InitInGameSetting(GAME_TYPE.PVP_GAME_TYPE);
                Assert.False(manager.IsAutoMoveMode);
                Assert.True(manager.IsAutoSkillMode);
            }
            finally
            {
                PlayerPrefs.DeleteKey("AutoCombatList");
                PlayerPrefs.DeleteKey("AutoSkillList");
                FrameLoop.Reset();
            }
        }

        static DiscountFestival Festival(int evtidx, DateTime start, DateTime end, int rate)
        {
            DiscountFestival festival = new DiscountFestival { evtidx = evtidx, startDate = start, endDate = end };
            festival.contents.Add(new DiscountContent { evtidx = evtidx, category = DiscountCategory.HERO, protocol_id = PacketType.EnchantingHeroRequestParameter, discountrate = rate });
            return festival;
        }
    }
}
