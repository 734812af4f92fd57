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
    }
}
