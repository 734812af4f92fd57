using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The guild treasure hunter: opened from the guild lobby's button on the finds the server sent, a find registered
    // free through its cost check, the next one refused for want of gems. The engine's part is
    // Data/battle/BattleObjects.txt (the lobby scene) and Data/guildwar/GuildWarObjects.txt (the screens' prefabs); the
    // server's part the stand-in with Data/battle/replies (two finds, the registration) and the treasure table of
    // Data/battle/tables.
    public class GuildTreasureHunterTests
    {
        [Fact]
        public void TheTreasureHunterButtonOpensTheFindsAndAFindIsRegistered()
        {
            using (BattleTests.BattleSession session = new BattleTests.BattleSession())
            {
                GuildWarTests.GuildLobby(session).SelectGuildTreasureHunterBtn();
                session.RunUntil(() => Object.FindObjectOfType<GuildTreasureHunterUI>() != null);
                FrameLoop.RunFrames(3);
                Assert.Empty(FrameLoop.Exceptions);
                Assert.Contains("GuildTreasureHunter_EnterModeRequestParameter {", session.Requests);
                GuildTreasureHunterUI hunter = Object.FindObjectOfType<GuildTreasureHunterUI>();
                // the finds in grade order, the S grade's vault first; a registration is free, one of seven made today
                Transform finds = hunter.FindDungeonListGrid.transform;
                Assert.Equal(new[] { "1_0101", "3_0102" }, hunter.FindDungeonListGrid.GetChildList().ConvertAll(row => row.name));
                Transform vault = finds.FindChild("1_0101");
                Assert.Equal("Sunken Vault", vault.FindChild("Name").GetComponent<UILabel>().text);
                Assert.True(vault.FindChild("Regist/free").gameObject.activeSelf);
                Assert.Equal("[b]1 / 7[/b]", hunter.FindDungeonCountText.text);

                // the vault's register button, the cost check's free button: the registration goes to the server
                vault.FindChild("Regist").SendMessage("OnClick");
                Popup check = PopupManager.CurrentPops.FindLast(p => p._PType == PopupType.CheckPrice);
                Assert.True(check.transform.FindChild("Camera/Anchor/Panel/free_btn").gameObject.activeSelf);
                check.PressOKBtn();
                session.RunUntil(() => hunter.FindDungeonCountText.text == "[b]2 / 7[/b]");
                FrameLoop.RunFrames(2);
                Assert.Contains("GuildTreasureHunter_RegRequestParameter {\"tidx\":101,\"bUseFree\":true", session.Requests);

                // the vault leaves the finds for the player's registrations, waiting for help; the next one costs gems
                Transform mine = hunter.MyRegDungeonListGrid.transform;
                Assert.Null(finds.FindChild("1_0101"));
                Assert.Equal("Sunken Vault", mine.FindChild("0000/Name").GetComponent<UILabel>().text);
                Assert.True(mine.FindChild("0000/Advertise").gameObject.activeSelf);
                Transform next = finds.FindChild("3_0102/Regist");
                Assert.False(next.FindChild("free").gameObject.activeSelf);
                Assert.Equal("top_dia", next.FindChild("buy/icon").GetComponent<UISprite>().spriteName);

                // the gems the player has not: the cost check's buy button offers the shop and sends nothing
                next.SendMessage("OnClick");
                check = PopupManager.CurrentPops.FindLast(p => p._PType == PopupType.CheckPrice);
                Assert.Equal("5", check.transform.FindChild("Camera/Anchor/Panel/buy_btn/price").GetComponent<UILabel>().text);
                check.PressOKBtn();
                FrameLoop.RunFrames(3);
                Assert.NotNull(PopupManager.CurrentPops.FindLast(p => p._PType == PopupType.OKCLR));
                Assert.Single(Regex.Matches(session.Requests, "GuildTreasureHunter_RegRequestParameter \\{"));
                Assert.Empty(FrameLoop.Exceptions);
            }
        }
    }
}
