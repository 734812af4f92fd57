using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public partial class BattleTests
    {
        // The guide quest's banner, shown on the battle's result, keeps the quest pending when its go button is
        // pressed and leaves by the battle's lobby button; the lobby after the battle resumes the quest's navigation
        // (to the scenario: the world map's request, then the world map).
        [Fact]
        public void AGuideQuestLeftPendingInABattleIsNavigatedToInTheLobbyAfterIt()
        {
            using (BattleSession session = new BattleSession())
            {
                Scene.PutPrefab("UI/Lobby/New_WorldMap", p => { });
                session.OpenStageScreen().AdventureStart();
                session.RunUntil(() => GameObject.Find("BattleManager") != null);
                FrameLoop.RunFrames(30);
                GameObject.Find("BattleManager").GetComponent<BattleManager>().SetAIButton();
                // the stage won in auto combat; its reward popup closed, the result shows the banner
                GameObject touch = null;
                session.RunUntil(() => (touch = GameObject.Find("UI Root (2D)/New_ResultUI(Clone)/RewardPopup/Popup/touch")) != null);
                touch.transform.parent.parent.FindChild("Back").SendMessage("OnClick");
                GameObject go = null;
                session.RunUntil(() => (go = GameObject.Find("GuideQuestUpdated(Clone)/Panel/LT/Grid/GuideQuestUpdatedPopupList(Clone)/go_btn")) != null);
                go.SendMessage("OnClick");
                UIController lobby = session.LobbySetUp();
                session.RunUntil(() => lobby.State == UIState.WorldMap);

                string sinceBattle = session.Requests.Substring(session.Requests.LastIndexOf("EnterLobbyRequestParameter {"));
                Assert.Single(Regex.Matches(sinceBattle, "EnterAdventureModeRequestParameter \\{"));
                Assert.Equal(UIState.WorldMap, lobby.State);
                Assert.Equal(-1, ManagerCS.instance.RenewalGuideQuestMidx);
            }
        }

        // The guide quest's claim at a battle's result, refused by the server the first time: the player claims
        // again and the second (accepted) reply is handled, so the banner goes on to the next quest.
        [Fact]
        public void AGuideQuestClaimRefusedOnceIsDoneWhenThePlayerClaimsAgain()
        {
            string replies = GuideQuestReplies();
            System.IO.StringWriter log = new System.IO.StringWriter();
            LobbyTests.RefusingServer refusing = null;
            try
            {
                using (BattleSession session = new BattleSession(replies))
                {
                    // the session's stand-in, but refusing the first claim
                    session.server.Stop();
                    refusing = new LobbyTests.RefusingServer(ServerCommon.PacketType.NewGuideQuest_TakeRewardRequestParameter, 1) { RepliesFolder = replies, Log = log };
                    refusing.Start();
                    NetworkCS.instance.severport = refusing.Port;
                    GameObject result;
                    GameObject quest = GuideQuestOnTheResult(session, out result);
                    UIButton claim = quest.transform.FindChild("go_btn").GetComponent<UIButton>();
                    claim.SendMessage("OnClick");
                    // the refusal comes back, and the claim button is pressable again
                    session.RunUntil(() => NetworkCS.ResultValue == (int)ServerCommon.ErrorCode.NotEnoughPlayPoint && claim.isEnabled);
                    claim.SendMessage("OnClick");
                    session.RunUntil(() => quest.transform.FindChild("progress").GetComponent<UILabel>().text == "1 / 3");

                    Assert.Equal(2, Regex.Matches(Scene.Text(log), "NewGuideQuest_TakeRewardRequestParameter \\{\"midx\":500").Count);
                    Assert.Equal("1 / 3", quest.transform.FindChild("progress").GetComponent<UILabel>().text);
                    Assert.Equal(1, ManagerCS.instance.guideQuestList.Find(q => q.midx == 500).bDone);
                }
            }
            finally
            {
                if (refusing != null)
                    refusing.Stop();
                System.IO.Directory.Delete(replies, true);
            }
        }

        // In the super-awaken dungeon a hero's hit on a monster of the dungeon's matchup is adjusted by it: a creation
        // hero (the table: superior to destruction) deals 800 + the dungeon's 50% up to a destruction monster, 1200.
        [Fact]
        public void SuperAwakenDungeonMatchupRaisesAHerosHitOnItsMonster()
        {
            StartBattle();
            ManagerCS.instance.GameType = GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE;
            // the dungeon chosen in its lobby: its matchup, destruction with 50% up, for normal monsters
            ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryData = new ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData
                { synastry_type = (int)SYNASTRY_KIND.NORMAL_DESTRUCTION_TYPE, dmg_up = 50, dmg_down = 30 };
            ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryMonsterTypes = new bool[] { true, false, false };
            try
            {
                MonsterAction monster = SpawnMonster(MakeBattle(), 3, 7, MonsterStat(50000, 200, 0));
                CombatData hit = HeroHit(1000, 0, 0, 0);
                hit.SynastryType = SYNASTRY_KIND.NORMAL_CREATION_TYPE;

                Assert.Equal(1200, Hit(monster, hit));
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                ManagerCS.instance.GameType = GAME_TYPE.STAGE_GAME_TYPE;
                ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryData = new ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData();
                ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryMonsterTypes = new bool[3];
                EndBattle();
            }
        }
    }
}
