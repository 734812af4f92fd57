using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameServer;
using Newtonsoft.Json.Linq;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game-server stand-in (stubs/GameServer) started in the process, the server setting
    // (GAME_SERVER_PORT) pointing the program at it; the title screen's own code sends the login
    // requests and the lobby's request goes over the game connection Title's login set.
    public class GameServerTests
    {
        static GameServerTests()
        {
            Loopback.UseTestGlobalKey();
        }

        static GameObject Child(GameObject parent)
        {
            GameObject child = new GameObject("child");
            child.transform.parent = parent.transform;
            return child;
        }

        // The title screen's object as the scene holds it: the labels, bars, popups, logos and the
        // button its code reaches on the way through the login.
        static Title MakeTitle()
        {
            GameObject root = new GameObject("Title");
            root.SetActive(false);
            Title title = root.AddComponent<Title>();
            title.GameVer = Child(root).AddComponent<UILabel>();
            title.CopyVer = Child(root).AddComponent<UILabel>();
            title.StateLabel = Child(root).AddComponent<UILabel>();
            title.StateLabel.gameObject.AddComponent<TweenAlpha>();
            GameObject shadow = Child(title.StateLabel.gameObject);
            shadow.AddComponent<UILabel>();
            shadow.AddComponent<TweenAlpha>();
            title.DataDownProgress = Child(root).AddComponent<UIProgressBar>();
            title.DataTotalDownProgress = Child(root).AddComponent<UIProgressBar>();
            title.EnterTitleBtn = Child(root).AddComponent<UIButton>();
            title.ErrorPopup = Child(root);
            Child(title.ErrorPopup).AddComponent<UILabel>().name = "Label";
            Child(title.ErrorPopup).AddComponent<UIButton>().name = "btn";
            title.NoticePopup = Child(root);
            title.GlobalLogo = Child(root);
            title.ChinaLogo = Child(root);
            title.TaiwanLogo = Child(root);
            title.ChinaApproval = Child(root);
            title.ChinaApproval2 = Child(root);
            root.SetActive(true);
            return title;
        }

        // The request bodies the stand-in got, in order (its log: "<type> <json>" per request and reply).
        static List<KeyValuePair<PacketType, JObject>> Requests(StringWriter log)
        {
            List<KeyValuePair<PacketType, JObject>> requests = new List<KeyValuePair<PacketType, JObject>>();
            string text;
            lock (log) text = log.ToString();
            foreach (string line in text.Split('\n'))
            {
                int space = line.IndexOf(' ');
                PacketType type;
                if (space > 0 && Enum.TryParse(line.Substring(0, space), out type) && type.ToString().Contains("Request"))
                    requests.Add(new KeyValuePair<PacketType, JObject>(type, JObject.Parse(line.Substring(space + 1))));
            }
            return requests;
        }

        static IEnumerator TitleNetworkRev(Title title, PacketType type)
        {
            return (IEnumerator)typeof(Title).GetMethod("NetworkRev", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(title, new object[] { type });
        }

        [Fact]
        public void TitlesLoginRequestsAndEnterLobbyComeBackToTheirHandlers()
        {
            string folder = FrameLoop.DataFolder;
            string runFolder = Path.Combine(Path.GetTempPath(), "t-title-gameserver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(runFolder);
            string oldPort = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            FrameLoop.Reset();
            FrameLoop.DataFolder = runFolder;
            NetworkConnection.packetList.Clear();
            StandInServer server = new StandInServer(0);
            StringWriter log = new StringWriter();
            server.Log = log;
            server.Start();
            try
            {
                // The server setting turns the code's server list and check server into the stand-in.
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server.Port.ToString());
                ApplicationData.SetLoginServerList(new string[] { "dev-server.example", "dev-server.example" }, new int[] { 13001, 13002 });
                ApplicationData.bC2SModuleInitialize = false;
                NetworkCS.instance.serverip = string.Empty;
                NetworkCS.instance.severport = 0;

                // Title.Start: after the logo, the SDK starts; its answer sends CheckServiceStatus to the
                // check server, whose reply (no maintenance) sends CheckChinaIP to the global login
                // server; that reply (not China) brings up the server choice on the title's button.
                Title title = MakeTitle();
                Loopback.RunFramesUntil(() => title.EnterTitleBtn.onClick.Count == 1);
                Assert.Equal("PressFirstServerSelect", title.EnterTitleBtn.onClick[0].methodName);

                // The end of TitleRoutine (after the data download, which needs the CDN): Title sends
                // LimitGuestUser_Get to the login server its service reply chose, as its lines do.
                NetworkCS.instance.serverip = ApplicationData.GetLoginServerIP(ApplicationData.loginIndex);
                NetworkCS.instance.severport = ApplicationData.GetLoginServerPort(ApplicationData.loginIndex);
                NetworkCS.instance.Connect2(PacketType.LimitGuestUser_GetRequestParameter, null,
                    (delegateReceiveMessage)Delegate.CreateDelegate(typeof(delegateReceiveMessage), title, "RevDelegate"), false);
                title.StartCoroutine(TitleNetworkRev(title, PacketType.LimitGuestUser_GetRequestParameter));

                // Guests allowed: a guest sign-in, whose answer sends C2SHive_LogIn; the login reply
                // leaves the game server, the account and the first lobby entry for the lobby, and the
                // title's promotion, restore and press-any-key steps follow.
                Loopback.RunFramesUntil(() => title.EnterTitleBtn.onClick.Count == 1 && title.EnterTitleBtn.onClick[0].methodName == "PressAnyKeyBtn");
                Assert.Equal("PressAnyKeyBtn", title.EnterTitleBtn.onClick[0].methodName);
                Assert.Equal(0, ManagerCS.instance.LimitGuestUser_ResultData.LimitGuestUserState);
                Assert.True(ApplicationData.bHiveLogin);
                Assert.True(ManagerCS.instance.firstEnterLobby);
                Assert.Equal("127.0.0.1", NetworkCS.instance.serverip);
                Assert.Equal(server.Port, NetworkCS.instance.severport);
                Assert.Equal("True", PlayerPrefs.GetString("bC2sGuestLogin", "False"));

                List<KeyValuePair<PacketType, JObject>> sent = Requests(log);
                Assert.Equal(new[] { PacketType.CheckServiceStatusRequestParameter, PacketType.CheckChinaIPRequestParameter,
                    PacketType.LimitGuestUser_GetRequestParameter, PacketType.C2SHive_LogInRequestParameter },
                    sent.ConvertAll(r => r.Key).ToArray());
                JObject login = sent[3].Value;
                Assert.True((bool)login["bGuest"]);
                Assert.Equal(ApplicationData.Hivedid, (string)login["did"]);
                Assert.Equal(ApplicationData.Sessionkey, (string)login["sessionkey"]);

                // The lobby (UIController.MakeNick_GetUserInfo for a guest) enters on the game connection.
                NetworkCS.bEnterLobby = true;
                NetworkCS.FinaceData = null;
                string lobby = null;
                NetworkCS.ResultValue = -1;
                NetworkConnection.instance.NetCommand(PacketType.EnterLobbyRequestParameter, new List<object> { true }, delegate (ref string obj) { lobby = obj; }, false);
                Loopback.RunFramesUntil(() => lobby != null);
                Assert.Equal(0, NetworkCS.ResultValue);
                Assert.NotNull(NetworkCS.FinaceData);

                // The first entry after the login carries the login's maintenance flag and is spent.
                JObject enter = Requests(log)[4].Value;
                Assert.True((bool)enter["bFirst"]);
                Assert.True((bool)enter["bMainTain"]);
                Assert.Equal(ApplicationData.Sessionkey, (string)enter["sessionKey"]);
                Assert.False(ManagerCS.instance.firstEnterLobby);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", oldPort);
                server.Stop();
                FrameLoop.Reset();
                FrameLoop.DataFolder = folder;
                try { Directory.Delete(runFolder, true); } catch (IOException) { }
            }
        }

        [Fact]
        public void AHeartbeatOnTheGameConnectionIsMatchedAndAnswered()
        {
            FrameLoop.Reset();
            NetworkConnection.packetList.Clear();
            StandInServer server = new StandInServer(0);
            server.Start();
            try
            {
                NetworkCS.instance.serverip = "127.0.0.1";
                NetworkCS.instance.severport = server.Port;

                string beat = null;
                NetworkCS.ResultValue = -1;
                NetworkCS.instance.Connect(PacketType.KeepAlive_Request, null, delegate (ref string obj) { beat = obj; });
                Loopback.RunFramesUntil(() => beat != null);
                Assert.Equal("{}", beat);
                Assert.Equal(0, NetworkCS.ResultValue);
                Assert.Empty(NetworkConnection.packetList);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
