using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PopupTests
    {
        const string CommonPopupPath = "UI/Popup/PopupCommon1";

        // The common popup prefab as MakePopup uses it (no art ships): a Popup with its message label, the small
        // bubble, the three buttons and the "Camera" child SortCamera orders, put in the static-resource bundle
        // where Resmanager.Load finds it.
        static void PutCommonPopupPrefab()
        {
            FrameLoop.Reset();
            PopupManager.CurrentPops.Clear();
            SSLocalization.SetAssetLocalizeFile(null);
            ManagerCS.instance.Asset_Datas = null;
            Scene.PutPrefab(CommonPopupPath, root =>
            {
                Popup popup = root.AddComponent<Popup>();
                popup.PopupText = Child(root, "Label").AddComponent<UILabel>();
                popup.SmallPop = Child(root, "SmallPop");
                popup.CenterBtn = Child(root, "CenterBtn");
                popup.LeftBtn = Child(root, "LeftBtn");
                popup.RightBtn = Child(root, "RightBtn");
                popup.CenterBtn.AddComponent<UIButton>();
                popup.LeftBtn.AddComponent<UIButton>();
                popup.RightBtn.AddComponent<UIButton>();
                Child(root, "Camera").AddComponent<Camera>();
            });
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        static void Click(GameObject button)
        {
            button.SendMessage("OnClick");
        }

        static float Depth(Popup popup)
        {
            return popup.transform.FindChild("Camera").GetComponent<Camera>().depth;
        }

        // The guild intro screen's edit button with a text under two letters opens the OK message through
        // MakePopup, handing it setGuildIntroduceText; the popup's OK button (wired by EventDelegate) puts the stored
        // intro back on the label, takes the popup off CurrentPops and destroys it.
        [Fact]
        public void GuildIntroTooShortOpensOkPopupWhoseButtonRunsTheCallbackAndClosesIt()
        {
            PutCommonPopupPrefab();
            try
            {
                // The lobby's controller as the screen finds it: its Awake plays the lobby music from the sound bundle
                // (an empty one here) and finds UIStorage; it does not run further (its Start opens the chat).
                ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.SOUND_BGM] = new AssetBundle();
                new GameObject("UIStorage").AddComponent<UIStorage>();
                UIController ui = new GameObject("UIObject").AddComponent<UIController>();
                ui.enabled = false;
                ui.GetMyGuildInfoResult = new ServerCommon.Guild.GetMyGuildInfoResultParameter();
                ui.GetMyGuildInfoResult.guildPrimeInfo.introstr = "We raid on Sundays";
                PopupGuildIntroduce screen = new GameObject("PopupGuildIntroduce").AddComponent<PopupGuildIntroduce>();
                screen.IntroduceLabel = new GameObject("IntroduceLabel").AddComponent<UILabel>();
                screen.IntroduceLabel.text = "a";

                screen.EditIntroduceBtn();

                Popup popup = Assert.Single(PopupManager.CurrentPops);
                Assert.Equal(PopupType.OK, popup._PType);
                Assert.Equal("80", popup.PopupText.text);
                Assert.True(popup.CenterBtn.activeSelf);
                Assert.False(popup.LeftBtn.activeSelf);
                Assert.False(popup.RightBtn.activeSelf);
                Assert.False(popup.SmallPop.activeSelf);

                Click(popup.CenterBtn);

                Assert.Equal("We raid on Sundays", screen.IntroduceLabel.text);
                Assert.Empty(PopupManager.CurrentPops);
                FrameLoop.RunFrame();
                Assert.True(popup == null);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                ManagerCS.instance.Asset_Datas = null;
            }
        }

        // Title hands its localization bundle (a folder here) to SSLocalization: Format fills the sheet's row, quoted
        // text keeps its comma; an index the sheet lacks, a missing sheet, and no bundle at all give back the key.
        [Fact]
        public void LocalizationFillsTheSheetsRowAndGivesBackTheKeyWithoutIt()
        {
            WWW bundle = new WWW("file://" + Path.Combine(System.AppContext.BaseDirectory, "Data", "localize"));
            SSLocalization.SetAssetLocalizeFile(bundle.assetBundle);
            try
            {
                Assert.Equal("Guild rank: 3", SSLocalization.Format("GuildPvp", 45, 3));
                Assert.Equal("My rank: 1, 2", SSLocalization.Format("GuildPvp", 96, 1, 2));
                Assert.Equal("Points", SSLocalization.Get("GuildPvp", 73));
                Assert.Equal("99", SSLocalization.Get("GuildPvp", 99));
                Assert.Equal("17", SSLocalization.Get("title", 17));
            }
            finally
            {
                SSLocalization.SetAssetLocalizeFile(null);
            }
            Assert.Equal("43", SSLocalization.Format("Arena", 43, "100 Gold"));
        }

        // A small popup has no buttons and shows its bubble at the given place; a new small popup replaces the open
        // one, a message popup closes it, and a small popup with a time closes itself when the time is up.
        [Fact]
        public void SmallPopupReplacesTheOpenOneAndClosesItselfAfterItsTime()
        {
            PutCommonPopupPrefab();
            try
            {
                Popup first = PopupManager.instance.MakePopup(PopupType.SMALLPOP, "first", null, null, new Vector3(1f, 2f, 0f));
                Popup second = PopupManager.instance.MakePopup(PopupType.SMALLPOP2, "second", null, null, new Vector3(3f, 4f, 0f));

                Assert.Equal(new[] { second }, PopupManager.CurrentPops);
                Assert.True(second.SmallPop.activeSelf);
                Assert.Equal(3f, second.SmallPop.transform.position.x);
                Assert.Equal(4f, second.SmallPop.transform.position.y);
                Assert.False(second.CenterBtn.activeSelf || second.LeftBtn.activeSelf || second.RightBtn.activeSelf);

                Popup message = PopupManager.instance.MakePopup(PopupType.OKCLR, "message");
                Assert.Equal(new[] { message }, PopupManager.CurrentPops);
                Assert.True(message.LeftBtn.activeSelf && message.RightBtn.activeSelf);
                Assert.False(message.CenterBtn.activeSelf);

                Popup timed = PopupManager.instance.MakePopup(PopupType.SMALLPOP, "timed", null, null, Vector3.zero, 0.5f);
                FrameLoop.RunFrames(10);
                Assert.Equal(2, PopupManager.CurrentPops.Count);
                FrameLoop.RunFrames(10);
                Assert.Equal(new[] { message }, PopupManager.CurrentPops);
                Assert.True(first == null && second == null && timed == null);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                ManagerCS.instance.Asset_Datas = null;
            }
        }

        // Each popup sits 5 nearer the camera than the one below and its camera draws one above it; cancel on an
        // OK/cancel popup runs the cancel callback, closes it and sorts the cameras again; BeforePopupHoldSortCamera
        // leaves the lower popups' depths and puts only the newest above them.
        [Fact]
        public void PopupsStackInOrderAndCancelClosesOneAndResortsTheCameras()
        {
            PutCommonPopupPrefab();
            try
            {
                bool okRan = false, cancelRan = false;
                Popup bottom = PopupManager.instance.MakePopup(PopupType.OK, "bottom");
                Popup middle = PopupManager.instance.MakePopup(PopupType.OKCLR, "middle", () => okRan = true, () => cancelRan = true);
                Popup top = PopupManager.instance.MakePopup(PopupType.NOTHIDEOK, "top");

                Assert.Equal(new[] { -5f, -10f, -15f }, new[] { bottom.transform.position.z, middle.transform.position.z, top.transform.position.z });
                Assert.Equal(new[] { 10f, 11f, 12f }, new[] { Depth(bottom), Depth(middle), Depth(top) });

                Click(middle.RightBtn);

                Assert.True(cancelRan);
                Assert.False(okRan);
                Assert.Equal(new[] { bottom, top }, PopupManager.CurrentPops);
                Assert.Equal(new[] { 10f, 11f }, new[] { Depth(bottom), Depth(top) });

                bottom.transform.FindChild("Camera").GetComponent<Camera>().depth = 30f;
                PopupManager.instance.BeforePopupHoldSortCamera();
                Assert.Equal(new[] { 30f, 31f }, new[] { Depth(bottom), Depth(top) });
            }
            finally
            {
                ManagerCS.instance.Asset_Datas = null;
            }
        }

        // RemoveAllPopsAndSave (as the store does after a failed check) keeps the popups of the saved types, in their
        // order; RemoveAllPops closes the rest, but never the cheat popup.
        [Fact]
        public void RemoveAllPopsAndSaveKeepsTheSavedTypes()
        {
            PutCommonPopupPrefab();
            try
            {
                Popup cheat = PopupManager.instance.MakePopup(PopupType.CHEAT, "cheat");
                Popup ok = PopupManager.instance.MakePopup(PopupType.OK, "ok");
                PopupManager.instance.MakePopup(PopupType.NOTHIDEOK, "other");
                Popup okclr = PopupManager.instance.MakePopup(PopupType.OKCLR, "okclr");

                PopupManager.instance.RemoveAllPopsAndSave(new List<PopupType> { PopupType.OK, PopupType.OKCLR });
                Assert.Equal(new[] { cheat, ok, okclr }, PopupManager.CurrentPops);
                Assert.Equal(new[] { 10f, 11f, 12f }, new[] { Depth(cheat), Depth(ok), Depth(okclr) });
                Assert.Same(okclr, PopupManager.instance.GetPopup(PopupType.OKCLR));

                PopupManager.instance.RemoveAllPops();
                Assert.Equal(new[] { cheat }, PopupManager.CurrentPops);
                Assert.Null(PopupManager.instance.GetPopup(PopupType.OK));
            }
            finally
            {
                ManagerCS.instance.Asset_Datas = null;
            }
        }

        // The store's reply to its accumulation button, as the store reads it, opens the tier popup through
        // PopupManager: a costume listed after a gold reward labels its row with the costume's own name, not with
        // the gold row's text (no text sheet here, so the gold row shows its key).
        [Fact]
        public void AccumulationPopupLabelsACostumeAfterAGoldRewardWithTheCostumesName()
        {
            PutCommonPopupPrefab();
            string data = Path.Combine(System.AppContext.BaseDirectory, "Data", "accure");
            try
            {
                SceneFile.PutAssets(Path.Combine(data, "AccureObjects.txt"));
                ManagerCS.instance.Asset_Datas[88] = new WWW("file://" + data).assetBundle;
                ApplicationData.bBinaryTableLoad = false;
                TableManagerCS.instance.DestroyInstance();
                ServerCommon.PurchaseAccumulationEventResultParameter reply = JsonConvert.DeserializeObject<ServerCommon.PurchaseAccumulationEventResultParameter>(
                    File.ReadAllText(Path.Combine(data, "PurchaseAccumulationEventResult.json")));

                Popup popup = PopupManager.instance.MakeAccureSystemPopup(reply);

                Assert.Equal(new[] { popup }, PopupManager.CurrentPops);
                Transform rewards = popup.transform.FindChild("Camera/Anchor/Panel/Scroll View/Table/2/grid");
                Assert.Equal(2, rewards.childCount);
                Assert.Equal("21", rewards.FindChild("1/name").GetComponent<UILabel>().text);
                Assert.Equal("Summer Rok", rewards.FindChild("2/name").GetComponent<UILabel>().text);
                FrameLoop.RunFrame();
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                TableManagerCS.instance.DestroyInstance();
                ManagerCS.instance.Asset_Datas = null;
            }
        }
    }
}
