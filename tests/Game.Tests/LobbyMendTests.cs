using System;
using System.Collections.Generic;
using System.IO;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby's screens opened from the entered lobby (LobbyTests' session), with the prefabs of
    // Data/lobby/LobbyObjects.txt.
    public partial class LobbyTests
    {
        // The screens' prefabs, and the top bar's back button and title the screens set.
        static void PutScreens(UIController controller)
        {
            SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "lobby", "LobbyObjects.txt"));
            Scene.BackButton(controller);
            GameObject topBar = controller.transform.FindChild("TopUI").gameObject;
            topBar.GetComponent<UIFinaceController>().TitleText = Scene.Child<UILabel>(topBar, "Title");
        }

        static string[] Rows(UIGrid grid)
        {
            return grid.GetChildList().ConvertAll(row => row.name).ToArray();
        }

        // The world map's set-item button fetches the pieces held; the popup lists a row per piece the table
        // turns into equipment, the pieces held first, a row craftable once enough are held.
        [Fact]
        public void TheWorldMapsSetItemPopupListsTheEquipmentPiecesWithTheCountsTheServerSent()
        {
            Reply(PacketType.EnterAdventureModeRequestParameter, "{\"maxclearlevel\":80,\"canMaxLv\":100}");
            Reply(PacketType.PieceExchange_GetRequestParameter, "{\"piecelist\":[{\"idx\":202,\"cnt\":12}]}");
            try
            {
                UIController controller = EnterLobby();
                PutScreens(controller);
                controller.ChangeUI2(UIState.WorldMap);
                Loopback.RunFramesUntil(() => controller.State == UIState.WorldMap);
                FrameLoop.RunFrames(2);
                WorldMapUI map = controller.CurStateObject.GetComponent<WorldMapUI>();

                map.transform.FindChild("SetItemBtn").SendMessage("OnClick");
                Loopback.RunFramesUntil(() => map.setItemPopup.activeSelf);

                Assert.Contains("PieceExchange_GetRequestParameter {", Scene.Text(log));
                Assert.Equal(new[] { "202", "201" }, Rows(map.setItemListGrid));
                Transform held = map.setItemListGrid.transform.FindChild("202");
                Assert.Equal(0.4f, held.FindChild("gauge").GetComponent<UIProgressBar>().value, 3);
                Assert.True(held.FindChild("donttouch").gameObject.activeSelf);
                Assert.False(held.FindChild("sell_all/Mask").gameObject.activeSelf);
                Assert.True(map.setItemListGrid.transform.FindChild("201/sell_all/Mask").gameObject.activeSelf);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }
    }
}
