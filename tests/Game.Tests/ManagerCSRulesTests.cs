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
    }
}
