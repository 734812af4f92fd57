using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using GameServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game-server and CDN stand-ins (stubs/GameServer) started in the process, the server setting
    // (GAME_SERVER_PORT) pointing the program at them; the title screen's own code downloads its data
    // and sends the login requests, and the lobby's request goes over the game connection Title's login set.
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
        // button its code reaches from its start to the lobby's scene (the state label in a panel
        // beside the title art, the main logo's sprite).
        static Title MakeTitle()
        {
            GameObject root = new GameObject("Title");
            root.SetActive(false);
            Title title = root.AddComponent<Title>();
            title.GameVer = Child(root).AddComponent<UILabel>();
            title.CopyVer = Child(root).AddComponent<UILabel>();
            Child(root).AddComponent<UITexture>().name = "Title";
            title.StateLabel = Child(Child(root)).AddComponent<UILabel>();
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
            GameObject logo = Child(title.GlobalLogo);
            logo.name = "e_Logo";
            Child(logo).AddComponent<UISprite>().name = "Logo_Main";
            title.ChinaLogo = Child(root);
            title.TaiwanLogo = Child(root);
            title.ChinaApproval = Child(root);
            title.ChinaApproval2 = Child(root);
            root.SetActive(true);
            return title;
        }

        // The server choice Title opens from Resources: three server buttons and the done button,
        // each with its "un" (not chosen) and "info" marks.
        static void PutServerChoice()
        {
            GameObject prefab = new GameObject("New_SelectServer");
            FrameLoop.PutResource("Prefab/New_SelectServer", prefab);
            SelectServerUI choice = prefab.AddComponent<SelectServerUI>();
            choice.ServerToggleButton = new UIButton[3];
            for (int i = 0; i < 3; i++)
            {
                choice.ServerToggleButton[i] = Child(prefab).AddComponent<UIButton>();
                Child(choice.ServerToggleButton[i].gameObject).name = "un";
                Child(choice.ServerToggleButton[i].gameObject).name = "info";
            }
            choice.ServerSelectCompleteButton = Child(prefab).AddComponent<UIButton>();
            Child(choice.ServerSelectCompleteButton.gameObject).name = "un";
        }

        // A bundle file (a zip archive whose entries are the assets) of the files of a folder.
        static void WriteBundle(string file, string folder)
        {
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
                if (folder != null)
                    foreach (string f in Directory.GetFiles(folder))
                        zip.CreateEntryFromFile(f, Path.GetFileName(f));
        }

        // A CDN folder as README lays it out: the asset list and its bundles. Slot 88 is the table
        // bundle, 129 the localization; every other slot names one empty bundle.
        static AssetListTable WriteCdn(string cdnFolder, string cdnAddress)
        {
            string data = Path.Combine(AppContext.BaseDirectory, "Data", "cdn");
            WriteBundle(Path.Combine(cdnFolder, "tables.unity3d"), Path.Combine(data, "tables"));
            WriteBundle(Path.Combine(cdnFolder, "localize.unity3d"), Path.Combine(data, "localize"));
            WriteBundle(Path.Combine(cdnFolder, "other.unity3d"), null);
            AssetListTable list = new AssetListTable();
            for (int i = 0; i < 130; i++)
            {
                string file = i == 88 ? "tables.unity3d" : i == 129 ? "localize.unity3d" : "other.unity3d";
                list.list.Add(new AssetListTable.Node { assetname = "http://" + cdnAddress + "/" + file, version = 1, keystring = "asset" + i });
            }
            File.WriteAllText(Path.Combine(cdnFolder, "AssetList.xlsx.json"), JsonConvert.SerializeObject(list));
            return list;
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

        // A run of the title against the CDN and game-server stand-ins, on a device folder of its own: the server
        // setting turns the code's server list and check server into the stand-in, and the title's server choice
        // is in place. Disposing stops the servers and puts back what the run changed.
        sealed class TitleRun : IDisposable
        {
            readonly string folder = FrameLoop.DataFolder;
            readonly string runFolder = Path.Combine(Path.GetTempPath(), "t-title-cdn-" + Guid.NewGuid().ToString("N"));
            readonly string oldPort = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            readonly int maxLv = GameConstraints.LimitHeroMaxLv, gpgs = GameConstraints.bUseGPGS;
            readonly bool binary = ApplicationData.bBinaryTableLoad;
            readonly Action<string> onLoaded;
            public readonly string CdnFolder;
            public readonly CdnServer Cdn;
            public readonly StringWriter CdnLog = new StringWriter();
            public readonly StandInServer Server = new StandInServer(0);
            public readonly StringWriter Log = new StringWriter();
            public readonly List<string> Scenes = new List<string>();

            public TitleRun()
            {
                CdnFolder = Path.Combine(runFolder, "cdn");
                Directory.CreateDirectory(CdnFolder);
                FrameLoop.Reset();
                FrameLoop.DataFolder = Path.Combine(runFolder, "device");
                NetworkConnection.packetList.Clear();
                Cdn = new CdnServer(CdnFolder, 0) { Log = CdnLog };
                Cdn.Start();
                Server.Log = Log;
                Server.Addresses.Cdn = Cdn.Address;
                Server.Start();
                onLoaded = Scenes.Add;
                FrameLoop.SceneLoaded += onLoaded;
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", Server.Port.ToString());
                string[] names = { "kr.example", "global.example", "asia.example", "cn.example", "world.example", "armes.example" };
                ApplicationData.SetLoginServerList(names, new int[] { 13001, 13002, 13003, 13004, 13005, 13006 });
                ApplicationData.bC2SModuleInitialize = false;
                ApplicationData.bBinaryTableLoad = false;
                NetworkCS.instance.serverip = string.Empty;
                NetworkCS.instance.severport = 0;
                PutServerChoice();
            }

            public string Served { get { lock (CdnLog) return CdnLog.ToString(); } }

            public void Dispose()
            {
                FrameLoop.SceneLoaded -= onLoaded;
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", oldPort);
                Server.Stop();
                Cdn.Stop();
                GameConstraints.LimitHeroMaxLv = maxLv;
                GameConstraints.bUseGPGS = gpgs;
                ApplicationData.bBinaryTableLoad = binary;
                SSLocalization.SetAssetLocalizeFile(null);
                FrameLoop.Reset();
                FrameLoop.DataFolder = folder;
                try { Directory.Delete(runFolder, true); } catch (IOException) { }
            }
        }

        [Fact]
        public void TitleDownloadsItsDataFromTheCdnLogsInAndLoadsTheLobbyScene()
        {
            using (TitleRun run = new TitleRun())
            {
                StandInServer server = run.Server;
                StringWriter log = run.Log;
                List<string> scenes = run.Scenes;
                AssetListTable assets = WriteCdn(run.CdnFolder, run.Cdn.Address);

                // Title.Start: after the logo, the SDK starts; its answer sends CheckServiceStatus to the
                // check server, whose reply (no maintenance) sends CheckChinaIP to the global login
                // server; that reply (not China) brings up the server choice on the title's button.
                Title title = MakeTitle();
                Loopback.RunFramesUntil(() => title.EnterTitleBtn.onClick.Count == 1);
                Assert.Equal("PressFirstServerSelect", title.EnterTitleBtn.onClick[0].methodName);

                // The player opens the choice and confirms the server it marks: GetServiceInfo, whose
                // reply names the CDN. Title downloads the asset list and its bundles (saving the slots
                // below 85, keeping 85-88 and 120+ in the engine's cache), reads the constants from the
                // table bundle and its strings from the localization bundle, loads the tables, and asks
                // LimitGuestUser_Get; guests allowed: a guest sign-in, whose answer sends C2SHive_LogIn;
                // the promotion and restore steps follow, then press any key.
                EventDelegate.Execute(title.EnterTitleBtn.onClick);
                GameObject.Find("New_SelectServer(Clone)").GetComponent<SelectServerUI>().ServerSelectComplete();
                Loopback.RunFramesUntil(() => title.EnterTitleBtn.onClick.Count == 1 && title.EnterTitleBtn.onClick[0].methodName == "PressAnyKeyBtn");
                Assert.Equal("PressAnyKeyBtn", title.EnterTitleBtn.onClick[0].methodName);
                Assert.Equal("Touch to start", title.StateLabel.text);
                Assert.Equal(70, GameConstraints.LimitHeroMaxLv);
                Assert.Equal("Aria", TableManagerCS.instance.HeroTable.GetHeroName(1001));
                string served = run.Served;
                Assert.Contains("200 GET /AssetList.xlsx.json?nocache=", served);
                Assert.Contains("200 GET /tables.unity3d", served);
                Assert.Contains("200 GET /localize.unity3d", served);
                AssetListTable.Node saved = assets.list[0];
                Assert.NotNull(ManagerCS.instance.LoadAssetFileImmediate(ManagerCS.instance.GetAssetDataPathLocation(saved.assetname, saved.keystring)));
                Assert.True(Caching.IsVersionCached(assets.list[88].assetname, 1));

                List<KeyValuePair<PacketType, JObject>> sent = Requests(log);
                Assert.Equal(new[] { PacketType.CheckServiceStatusRequestParameter, PacketType.CheckChinaIPRequestParameter,
                    PacketType.GetServiceInfoRequestParameter, PacketType.LimitGuestUser_GetRequestParameter, PacketType.C2SHive_LogInRequestParameter },
                    sent.ConvertAll(r => r.Key).ToArray());
                JObject login = sent[4].Value;
                Assert.True((bool)login["bGuest"]);
                Assert.Equal(ApplicationData.Hivedid, (string)login["did"]);
                Assert.Equal(ApplicationData.Sessionkey, (string)login["sessionkey"]);
                Assert.Equal(0, ManagerCS.instance.LimitGuestUser_ResultData.LimitGuestUserState);
                Assert.True(ApplicationData.bHiveLogin);
                Assert.Equal("127.0.0.1", NetworkCS.instance.serverip);
                Assert.Equal(server.Port, NetworkCS.instance.severport);
                Assert.Equal("True", PlayerPrefs.GetString("bC2sGuestLogin", "False"));

                // The player touches the title: the lobby's scene loads.
                EventDelegate.Execute(title.EnterTitleBtn.onClick);
                Loopback.RunFramesUntil(() => scenes.Count > 0);
                Assert.Equal(new[] { "Storage" }, scenes.ToArray());

                // The lobby (UIController.MakeNick_GetUserInfo for a guest) enters on the game connection;
                // the first entry after the login carries the login's maintenance flag and is spent.
                NetworkCS.bEnterLobby = true;
                NetworkCS.FinaceData = null;
                string lobby = null;
                NetworkCS.ResultValue = -1;
                NetworkConnection.instance.NetCommand(PacketType.EnterLobbyRequestParameter, new List<object> { true }, delegate (ref string obj) { lobby = obj; }, false);
                Loopback.RunFramesUntil(() => lobby != null);
                Assert.Equal(0, NetworkCS.ResultValue);
                Assert.NotNull(NetworkCS.FinaceData);
                JObject enter = Requests(log)[5].Value;
                Assert.True((bool)enter["bFirst"]);
                Assert.True((bool)enter["bMainTain"]);
                Assert.Equal(ApplicationData.Sessionkey, (string)enter["sessionKey"]);
                Assert.False(ManagerCS.instance.firstEnterLobby);
                Assert.Empty(FrameLoop.Exceptions);

                // A restart (an error popup's restart button) goes back to the first scene, whose title finds
                // every bundle saved or cached: it downloads none, loads them again from the device, reads
                // its tables, signs in through the platform's login (the SDK already started) and, touched,
                // loads the lobby's scene again.
                scenes.Clear();
                ManagerCS.instance.RestartGame(false, false);
                Loopback.RunFramesUntil(() => scenes.Count > 0);
                Assert.Equal(new[] { "SceneStarter" }, scenes.ToArray());
                title = MakeTitle();
                Loopback.RunFramesUntil(() => FrameLoop.Exceptions.Count > 0 || (title.EnterTitleBtn.onClick.Count == 1 && title.EnterTitleBtn.onClick[0].methodName == "PressAnyKeyBtn"));
                Assert.Empty(FrameLoop.Exceptions);
                Assert.NotNull(ManagerCS.instance.Asset_Datas[88]);
                Assert.Equal("Aria", TableManagerCS.instance.HeroTable.GetHeroName(1001));
                served = run.Served;
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(served, "GET /tables.unity3d"));
                sent = Requests(log);
                Assert.Equal(PacketType.C2SHive_LogInRequestParameter, sent[sent.Count - 1].Key);
                Assert.False((bool)sent[sent.Count - 1].Value["bGuest"]);
                EventDelegate.Execute(title.EnterTitleBtn.onClick);
                Loopback.RunFramesUntil(() => scenes.Count > 1);
                Assert.Equal(new[] { "SceneStarter", "Storage" }, scenes.ToArray());
            }
        }

        [Fact]
        public void ADownloadThatFailsLeavesNoNewAssetListSoTheNextStartFetchesTheFilesAgain()
        {
            using (TitleRun run = new TitleRun())
            {
                // The list's slot 84 (the last saved slot) names a bundle the CDN does not have: 404.
                AssetListTable assets = WriteCdn(run.CdnFolder, run.Cdn.Address);
                assets.list[84].assetname = "http://" + run.Cdn.Address + "/missing.unity3d";
                File.WriteAllText(Path.Combine(run.CdnFolder, "AssetList.xlsx.json"), JsonConvert.SerializeObject(assets));

                // The player confirms the server; Title downloads the listed bundles until the missing one,
                // whose failure opens the download error popup (its button restarts the game).
                Title title = MakeTitle();
                Loopback.RunFramesUntil(() => title.EnterTitleBtn.onClick.Count == 1);
                EventDelegate.Execute(title.EnterTitleBtn.onClick);
                GameObject.Find("New_SelectServer(Clone)").GetComponent<SelectServerUI>().ServerSelectComplete();
                Loopback.RunFramesUntil(() => title.ErrorPopup.activeSelf);
                Assert.True(title.ErrorPopup.activeSelf);
                Assert.Matches(@"\(0[12]0\)$", title.ErrorPopup.transform.FindChild("Label").GetComponent<UILabel>().text);
                Assert.Contains("404 GET /missing.unity3d", run.Served);

                // No new asset list is saved: the next start finds none and downloads every listed file again.
                Assert.True(File.Exists(ManagerCS.instance.GetAssetDataPathLocation(assets.list[0].assetname, assets.list[0].keystring)));
                Assert.False(File.Exists(ManagerCS.instance.GetPath() + "/" + "AList"));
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
