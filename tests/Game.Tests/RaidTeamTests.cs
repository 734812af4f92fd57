using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The boss raid's team setting, opened from the raid's ready screen. The engine's part: Data/battle/BattleObjects.txt
    // (the lobby scene), RaidObjects.txt (the ready screen) and RaidTeamObjects.txt (the team setting's prefab); the
    // server's part: the stand-in with Data/battle/replies (the raid's teams, the slot the equip fills).
    public class RaidTeamTests
    {
        // The ready screen's team button opens the team setting on the first team; a hero picked in the storage goes
        // into the leader's slot on the server's answer, and the back button saves the team in use before the ready
        // screen opens again. A hero in the team is not picked for it again.
        [Fact]
        public void TheReadyScreensTeamButtonOpensTheTeamSettingWhereAHeroIsEquippedAndTheTeamSaved()
        {
            using (BattleTests.BattleSession session = new BattleTests.BattleSession())
            {
                SceneFile.PutAssets(BattleTests.BattleData("RaidObjects.txt"));
                SceneFile.PutAssets(BattleTests.BattleData("RaidTeamObjects.txt"));
                // the device keeps no team tab from an earlier visit
                PlayerPrefs.DeleteKey("BossRaidTeamIdx");
                UIController lobby = session.EnterLobby();
                lobby.ChangeUI2(UIState.BossRaidReady);
                session.RunUntil(() => Object.FindObjectOfType<BossRaidReady>() != null);

                Object.FindObjectOfType<BossRaidReady>().SelectTeamSettingBtn();
                BossRaidTeamSetting team = null;
                session.RunUntil(() => (team = Object.FindObjectOfType<BossRaidTeamSetting>()) != null);
                FrameLoop.RunFrames(2);
                Assert.Equal(UIState.BossRaidTeamSetting, lobby.State);
                Assert.True(team.HeroesToggle[0].activeSelf);
                Assert.True(team.HeroIconNoImg[0].activeSelf);

                // the storage holds the grade-6 hero only (the grade-3 one is left out)
                UIReuseGrid storage = team.HeroGrid;
                Assert.Single(storage.DataList);
                storage.CellListData[0].SendMessage("OnClick");
                Assert.True(team.HeroesIconArrow[0].activeSelf);
                team.HeroesIconManage[0].SendMessage("OnClick");
                session.RunUntil(() => team.HeroesIconManage[0].heroManidx == 12);
                Assert.Contains("BossRaid_BossRaidEquipTeamInHeroRequestParameter {\"tidx\":1,\"slotno\":1,\"heromanidx\":12", session.Requests);
                Assert.False(team.HeroIconNoImg[0].activeSelf);
                Assert.False(team.HeroesIconArrow[0].activeSelf);
                // its storage card is marked as the first team's, and it is not picked again for that team
                NewIconManage card = (NewIconManage)storage.CellListData[0];
                Assert.Equal(IconState.BossRaidTeam1, card._State);
                card.SendMessage("OnClick");
                Assert.False(team.HeroesIconArrow[0].activeSelf);

                lobby._FinaceObject.BackBtnObj.SendMessage("OnClick");
                session.RunUntil(() => lobby.State == UIState.BossRaidReady && Object.FindObjectOfType<BossRaidReady>() != null);
                Assert.Contains("BossRaid_BossRaidSetUsingTeamRequestParameter {\"teamidx\":1", session.Requests);
                Assert.Null(Object.FindObjectOfType<BossRaidTeamSetting>());
            }
        }
    }
}
