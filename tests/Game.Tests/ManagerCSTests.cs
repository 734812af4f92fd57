using ServerCommon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ManagerCSTests
    {
        // A battle screen starts ManagerCS.instance.CorutineLoadLevel(name): after the fade time the scene load
        // reaches the engine stand-in, and the manager (created on first use) survives the load.
        [Fact]
        public void CorutineLoadLevelLoadsTheSceneAndTheManagerSurvivesIt()
        {
            float step = FrameLoop.Step;
            FrameLoop.Reset();
            FrameLoop.Step = 0.1f;
            string loaded = null;
            System.Action<string> onLoaded = name => loaded = name;
            FrameLoop.SceneLoaded += onLoaded;
            try
            {
                ManagerCS manager = ManagerCS.instance;
                Assert.Equal("ManagerCS", manager.gameObject.name);

                manager.StartCoroutine(manager.CorutineLoadLevel("Lobby", 0.5f));
                FrameLoop.RunFrames(3);
                Assert.Null(loaded);

                FrameLoop.RunUntilIdle();
                Assert.Equal("Lobby", loaded);
                Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
                Assert.True(manager != null);
                Assert.Same(manager, ManagerCS.instance);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                FrameLoop.SceneLoaded -= onLoaded;
                FrameLoop.Step = step;
                FrameLoop.Reset();
            }
        }

        // The discount of the action on screen takes its rate off the price, and its event goes with the request.
        [Fact]
        public void GetDiscountPriceAppliesTheCurrentDiscountRate()
        {
            FrameLoop.Reset();
            try
            {
                ManagerCS manager = ManagerCS.instance;
                Assert.Equal(1500, manager.GetDiscountPrice(1500));
                Assert.False(ManagerCS.GetbProgressDF());

                manager.CurDiscountContent = new DiscountContent { evtidx = 7, category = DiscountCategory.HERO, discountrate = 20 };
                Assert.Equal(1200, manager.GetDiscountPrice(1500));
                Assert.Equal(7, ManagerCS.Getdfevtidx());
                Assert.True(ManagerCS.GetbProgressDF());
            }
            finally
            {
                FrameLoop.Reset();
            }
        }

        // A reward line on a screen: the hero's name from the hero table (as the JSON loader reads it)
        // and the count; currencies count v1, heroes and items v2 (at least 1); a random pick shows no count.
        [Fact]
        public void GetRewardExplainNamesTheRewardFromTheTablesWithItsCount()
        {
            FrameLoop.Reset();
            string country = ServerCommonProperties.country;
            try
            {
                ServerCommonProperties.country = "US";
                TableBundle.Feed();
                ManagerCS manager = ManagerCS.instance;

                Assert.Equal("Aria x1", manager.GetRewardExplain(RewardType.Hero, 1001, 0));
                Assert.Equal("Rok x3", manager.GetRewardExplain(new RewardValueDesc { type = RewardType.Hero, v1 = 1002, v2 = 3 }));
                Assert.Equal("Aria", manager.GetRewardExplain(RewardType.Hero, 1001, 2, 0, true));
                Assert.Equal("Gold x500", manager.GetRewardExplain(RewardType.Gold, 500, 0));
                Assert.Equal("Hero x1", manager.GetRewardExplain(RewardType.Hero, 9999, 1));
                Assert.Equal(string.Empty, manager.GetRewardExplain(null));

                ServerCommonProperties.country = "KR";
                Assert.Equal("아리아 x1", manager.GetRewardExplain(RewardType.Hero, 1001, 1));
            }
            finally
            {
                ServerCommonProperties.country = country;
                FrameLoop.Reset();
            }
        }
    }
}
