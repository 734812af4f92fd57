using UnityEngine;
using ServerCommon.Enums;
using Xunit;

namespace Game.Tests
{
    // The boss raid as a player plays it: a party made on the raid screen, its room on the room stand-in, the
    // master's start into the raid's battle scene and the raid's end. The engine's part: Data/battle/BattleObjects.txt
    // and RaidObjects.txt; the servers' part: the stand-ins with the reply files of Data/battle/replies.
    public class RaidTests
    {
        // The master of a party of one starts the raid from the party screen (the room answers the start before it
        // announces it), the countdown ends in the battle scene the season table names for the season's boss, the
        // member's load starts the combat and the room's end of it shows the raid's result.
        [Fact]
        public void ARaidPartyStartsFromThePartyScreenIntoTheRaidAndToItsEnd()
        {
            string raidObjects = BattleTests.BattleData("RaidObjects.txt");
            System.Action<string> onLoaded = name => SceneFile.LoadScene(raidObjects, name);
            using (BattleTests.BattleSession session = new BattleTests.BattleSession())
            {
                FrameLoop.SceneLoaded += onLoaded;
                try
                {
                    session.StartBeside();
                    SceneFile.PutAssets(raidObjects);
                    MOConnection.InitMoConnectionData();
                    MOConnection.MoConnectionResultValue = 0;
                    NetworkCS.UserAccount.pid = 4242;
                    // the lobby after a raid, asked to show the raid screen again
                    ManagerCS.instance.eLoginState = Login_State.Login;
                    ManagerCS.instance.bBossRaidReady = true;
                    SceneFile.LoadScene(BattleTests.BattleData("BattleObjects.txt"), "Lobby");
                    session.RunUntil(() => Object.FindObjectOfType<BossRaidReady>() != null);

                    Object.FindObjectOfType<BossRaidReady>().SelectCreateRaidParty(BossRaidRoomType.FreeRoleType, BossRaidDifficult.Normal, false, string.Empty);
                    session.RunUntil(() => Object.FindObjectOfType<BossRaidParty>() != null);
                    FrameLoop.RunFrames(2);
                    Assert.True(ManagerCS.instance.GetBossRaidUserData(4242).bMaster);
                    Object.FindObjectOfType<BossRaidParty>().SelectGameStartBtn();
                    session.RunUntil(() => GameObject.Find("BattleManager") != null);
                    Assert.Equal("BossRaid_01", Application.loadedLevelName);
                    Assert.True(session.Requests.IndexOf("BossRaidRoom StartCombatResponse") < session.Requests.IndexOf("BossRaidRoom StartCombatNotification"));
                    // the music of the season's boss (the first raid boss)
                    Assert.Equal(22, ManagerCS.instance.PlayBgmNumber);

                    ResultUI_MO result = null;
                    session.RunUntil(() => (result = Object.FindObjectOfType<ResultUI_MO>()) != null && result.PanelWin.activeSelf);
                    Assert.True(result.PanelWin.activeSelf);
                    Assert.Contains("BossRaidRoom StartInGameCombatNotification", session.Requests);
                    Assert.Equal(BossRaidRoomState.GAME_END, ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState);
                }
                finally
                {
                    FrameLoop.SceneLoaded -= onLoaded;
                    MOConnection.instance.Close();
                    NetworkCS.UserAccount.pid = 0;
                }
            }
        }
    }
}
