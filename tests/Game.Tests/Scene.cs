using System;
using System.IO;
using GameServer;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The engine's part of a test: prefabs where the engine holds them, and the lobby scene's objects.
    internal static class Scene
    {
        // A prefab in the static-resource bundle, where Resmanager.Load finds it by its path's last part
        // (kept outside the scene by the engine's asset store: build runs on a sleeping prefab).
        public static GameObject PutPrefab(string path, Action<GameObject> build)
        {
            if (ManagerCS.instance.Asset_Datas == null)
                ManagerCS.instance.Asset_Datas = new AssetBundle[200];
            int slot = (int)ASSET_TYPE.STATICRESOURCE_ASSET;
            if (ManagerCS.instance.Asset_Datas[slot] == null)
                ManagerCS.instance.Asset_Datas[slot] = new AssetBundle();
            string name = path.Substring(path.LastIndexOf('/') + 1);
            GameObject prefab = new GameObject(name);
            FrameLoop.PutAsset(ManagerCS.instance.Asset_Datas[slot], name, prefab);
            build(prefab);
            return prefab;
        }

        // The object at path ("a/b/c") under parent, made with the objects on the way as a prefab's children are.
        public static GameObject Child(GameObject parent, string path)
        {
            Transform at = parent.transform;
            foreach (string name in path.Split('/'))
            {
                Transform next = at.FindChild(name);
                if (next == null)
                {
                    next = new GameObject(name).transform;
                    next.parent = at;
                }
                at = next;
            }
            return at.gameObject;
        }

        public static T Child<T>(GameObject parent, string path) where T : Component
        {
            return Child(parent, path).AddComponent<T>();
        }

        // The lobby scene's parts ChangeUI uses: "UIStorage", and "UIObject" with its TopUI child.
        public static UIController MakeLobby(EnterLobbyContext lobby)
        {
            FrameLoop.Reset();
            NetworkStorageCS.RemoveAllPreLoad();
            // Title leaves every bundle loaded; these hold no assets (no sound, no art).
            ManagerCS.instance.Asset_Datas = new AssetBundle[200];
            for (int i = 0; i < ManagerCS.instance.Asset_Datas.Length; i++)
                ManagerCS.instance.Asset_Datas[i] = new AssetBundle();
            new GameObject("UIStorage").AddComponent<UIStorage>();
            GameObject ui = new GameObject("UIObject");
            GameObject top = new GameObject("TopUI");
            top.transform.parent = ui.transform;
            top.AddComponent<UIAnchor>();
            top.AddComponent<UIFinaceController>();
            UIController controller = ui.AddComponent<UIController>();
            controller.TopUIObject = new GameObject("TopUIObject");
            controller.GetEnterLobby = lobby;
            controller.State = UIState.MainLobby;
            Assert.Empty(FrameLoop.Exceptions);
            return controller;
        }

        // The post box screen's prefab: PostBoxUI with its list grid and the row prefab it refers to
        // (an asset of its own: PostBoxListItem and its labels).
        public static void PostBox(GameObject prefab)
        {
            PostBoxUI ui = prefab.AddComponent<PostBoxUI>();
            ui.Grid = Child<UIGrid>(prefab, "Grid");
            ui.PostItem = PutPrefab("UI/ListItem/PostItem", row =>
            {
                PostBoxListItem item = row.AddComponent<PostBoxListItem>();
                item._SendName = Child<UILabel>(row, "name");
                item._SendMessage = Child<UILabel>(row, "message");
                item._SendTime = Child<UILabel>(row, "time");
                item.ut = Child<UITexture>(row, "photo");
            });
        }

        // The top bar's money widgets, one per TopUIType, in its serialized field (the prefab's part; no public way in).
        public static void TopBarWidgets(UIFinaceController bar)
        {
            UIWidget[] widgets = new UIWidget[Enum.GetValues(typeof(TopUIType)).Length];
            for (int i = 0; i < widgets.Length; i++)
                widgets[i] = Child<UIWidget>(bar.gameObject, ((TopUIType)i).ToString());
            typeof(UIFinaceController).GetField("widgets", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(bar, widgets);
        }

        // The back button of the lobby's top bar, which each screen binds to its own back (no art: a plain button).
        public static UIButton BackButton(UIController lobby)
        {
            UIFinaceController topBar = lobby.transform.FindChild("TopUI").GetComponent<UIFinaceController>();
            topBar.BackBtnObj = new GameObject("BackBtn");
            return topBar.BackBtnObj.AddComponent<UIButton>();
        }

        // The game-server stand-in in-process, the program pointed at it; its replies laid over with the files of
        // the folder replies, under Data unless a full path (one JSON object per request type; null for none), its
        // log one line per request and reply.
        public static StandInServer StartServer(string replies, StringWriter log)
        {
            Loopback.UseTestGlobalKey();
            NetworkConnection.packetList.Clear();
            StandInServer server = new StandInServer(0);
            server.RepliesFolder = replies == null ? null : Path.Combine(AppContext.BaseDirectory, "Data", replies);
            server.Log = log;
            server.Start();
            NetworkCS.instance.serverip = "127.0.0.1";
            NetworkCS.instance.severport = server.Port;
            return server;
        }

        // The server's log as far as written (it writes from its connection threads, under a lock on it).
        public static string Text(StringWriter log)
        {
            lock (log)
                return log.ToString();
        }

        // Frames until the reply of the given type is in the log and handled (nothing left waiting), and a few after.
        public static void RunFramesUntilReplied(StringWriter log, string replyType)
        {
            Loopback.RunFramesUntil(() => Text(log).Contains(replyType) && NetworkConnection.packetList.Count == 0);
            FrameLoop.RunFrames(3);
        }
    }
}
