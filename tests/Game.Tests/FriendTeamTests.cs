using System;
using System.IO;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A friend's team, reached from the entered lobby (LobbyTests' session) as a player reaches it: the friend
    // screen's visit, the friend's lobby, its team button. The engine's part: Data/friendteam/FriendTeamObjects.txt,
    // the lobby backgrounds and a costume's icon; the tables of Data/friendteam.
    public partial class LobbyTests
    {
        // The friend's lobby asks for the friend's heroes and opens the team: the leader, then the heroes of the team
        // (not the others) in the costume of the friend's list, their items; an item opens the friend's item popup,
        // and the screen's back button leads back to the friend's lobby.
        [Fact]
        public void AFriendsTeamFromTheFriendsLobbyShowsTheLeaderAndTheTeamsHeroesAndAnItemsPopup()
        {
            Reply(PacketType.EnterFriendManagerRequestParameter, "{\"gamefriendlist\":[{\"accidx\":77,\"nickname\":\"pal\"}]}");
            Reply(PacketType.GetPlayerLobbyInfoRequestParameter, "{\"nickname\":\"pal\",\"bfriend\":true}");
            Reply(PacketType.GetFriendsHeroListRequestParameter, "{\"leader\":{\"manidx\":1,\"idx\":1001,\"lv\":30},\"heroes\":[" +
                "{\"manidx\":11,\"idx\":1002,\"cosmanidx\":500,\"wpn\":{\"manidx\":700,\"idx\":9001}},{\"manidx\":12,\"idx\":1003},{\"manidx\":13,\"idx\":1002}]," +
                "\"joinedheromanidxlist\":[{\"value\":11},{\"value\":12}],\"costumeList\":[{\"manidx\":500,\"cosidx\":5}]}");
            try
            {
                UIController controller = EnterLobby();
                PutScreens(controller);
                SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "friendteam", "FriendTeamObjects.txt"));
                ManagerCS.instance.LoadIconObject();
                foreach (string bg in new[] { "spring_morning", "spring_night" })
                    foreach (string name in new[] { bg, bg + "_effect" })
                        FrameLoop.PutAsset(ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.UI_IMAGE], name, new GameObject(name));
                Texture2D summer = new Texture2D(1, 1);
                FrameLoop.PutAsset(ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.ASSET_ICON_128], "rok_summer", summer);
                ManagerCS.instance.Asset_Datas[88] = new WWW("file://" + Path.Combine(AppContext.BaseDirectory, "Data", "friendteam")).assetBundle;
                TableManagerCS.instance.DestroyInstance();

                FriendManagement friends = Open<FriendManagement>(controller, UIState.FriendManagement);
                FrameLoop.RunFrames(2);
                friends.Grids[1].transform.FindChild("77/visit").SendMessage("OnClick");
                friends.SelectEnterPopupBtn();
                Loopback.RunFramesUntil(() => controller.State == UIState.FriendLobby);
                FrameLoop.RunFrames(3);
                controller.CurStateObject.GetComponent<FriendLobby>().GetTeamInfo();
                Loopback.RunFramesUntil(() => controller.State == UIState.FriendTeamInfo);
                FrameLoop.RunFrames(3);

                Assert.Contains("GetFriendsHeroListRequestParameter {\"whoaccidx\":77,", Scene.Text(log));
                Transform team = controller.CurStateObject.transform;
                Assert.Equal(new[] { "Leader", "Rok", "Mira" }, new[] { Hero(team, 0).NameLabel.text, Hero(team, 1).NameLabel.text, Hero(team, 2).NameLabel.text });
                Assert.Equal(1L, Hero(team, 0).uidx);
                Assert.Same(summer, Hero(team, 1).CardIcon.mainTexture);
                Assert.False(team.FindChild("Slot3").gameObject.activeSelf);
                Assert.Equal(0, team.FindChild("Slot1/Item1").childCount);

                IconManage sword = team.FindChild("Slot1/Item0").GetComponentInChildren<IconManage>();
                Assert.Equal(9001, sword.idx);
                sword.SendMessage("OnClick");
                PopupFriendEquipItem item = Assert.Single(PopupManager.CurrentPops).GetComponent<PopupFriendEquipItem>();
                Assert.Equal("Dawn Sword", item.ItemName.text);
                Assert.Equal(new[] { "Attack", "120", "HP", "300" }, new[] { item.ItemMainOption.text, item.ItemMainOptionValue.text, item.ItemSubOption[0].text, item.ItemSubOptionValue[0].text });

                team.FindChild("Back").SendMessage("OnClick");
                Loopback.RunFramesUntil(() => controller.State == UIState.FriendLobby);
                Assert.Equal("pal", controller.CurStateObject.GetComponent<FriendLobby>().friendName.text);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        static IconManage Hero(Transform team, int slot)
        {
            return team.FindChild("Slot" + slot + "/Hero").GetComponentInChildren<IconManage>();
        }
    }
}
