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
    }
}
