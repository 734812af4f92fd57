using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public partial class BattleTests
    {
        // The guide quest's go button pressed in a battle keeps the quest pending and leaves by the battle's lobby
        // button; the lobby after the battle resumes the quest's navigation (to the scenario: the world map's
        // request, then the world map).
        [Fact]
        public void AGuideQuestLeftPendingInABattleIsNavigatedToInTheLobbyAfterIt()
        {
            using (BattleSession session = new BattleSession())
            {
                Scene.PutPrefab("UI/Lobby/New_WorldMap", p => { });
                session.OpenStageScreen().AdventureStart();
                session.RunUntil(() => GameObject.Find("BattleManager") != null);

                // what the banner's go button does in a battle
                ManagerCS.instance.RenewalGuideQuestMidx = 501;
                GameObject.Find("BattleManager").GetComponent<BattleManager>().SelectLobbyBtn();
                UIController lobby = session.LobbySetUp();
                session.RunUntil(() => lobby.State == UIState.WorldMap);

                string sinceBattle = session.Requests.Substring(session.Requests.LastIndexOf("EnterLobbyRequestParameter {"));
                Assert.Single(Regex.Matches(sinceBattle, "EnterAdventureModeRequestParameter \\{"));
                Assert.Equal(UIState.WorldMap, lobby.State);
                Assert.Equal(-1, ManagerCS.instance.RenewalGuideQuestMidx);
            }
        }
    }
}
