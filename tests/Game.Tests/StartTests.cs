using System;
using System.IO;
using ServerCommon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        // What start/Program.cs does: the first scene's object with SceneStarter (its inspector values are its
        // field defaults), then frames until nothing is left to run.
        static void RunStart()
        {
            GameObject starter = new GameObject("SceneStarter");
            starter.AddComponent<SceneStarter>();
            FrameLoop.RunUntilIdle();
        }

        // The start run twice in one process, as the engine does when the game goes back to its first scene:
        // the first run takes the language from PlayerPrefs (ConfigLanguage) and fills the login-server list
        // (the developer servers, SceneStarter's default), the second finds ApplicationData.bInitStart set and
        // loads the Storage scene additively. Each run's SceneStarter destroys its object.
        [Fact]
        public void FirstStartFillsLanguageAndLoginServersSecondStartLoadsStorage()
        {
            string folder = FrameLoop.DataFolder;
            string runFolder = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(runFolder);
            FrameLoop.Reset();
            FrameLoop.DataFolder = runFolder;
            bool initStart = ApplicationData.bInitStart;
            string[] ipList = ApplicationData.Login_IpList;
            int[] portList = ApplicationData.Login_PortList;
            string clientLanguage = ApplicationData.ClientLanguage;
            string gameLanguage = ApplicationData.Game_Language;
            string country = ServerCommonProperties.country;
            try
            {
                ApplicationData.bInitStart = false;
                ApplicationData.Login_IpList = null;
                ApplicationData.Login_PortList = null;
                PlayerPrefs.SetString("ConfigLanguage", "JP");
                int loadedBefore = SceneManager.LoadedSceneNames.Length;

                RunStart();

                Assert.True(ApplicationData.bInitStart);
                Assert.Equal("JP", ApplicationData.ClientLanguage);
                Assert.Equal("ja", ApplicationData.Game_Language);
                Assert.Equal("JP", ServerCommonProperties.country);
                Assert.Equal("JP", PlayerPrefs.GetString("ConfigLanguage", "NONE"));
                Assert.Equal(6, ApplicationData.Login_IpList.Length);
                Assert.Equal(6, ApplicationData.Login_PortList.Length);
                Assert.Equal("dev-server.example", ApplicationData.GetLoginServerIP(1));
                Assert.Equal(13001, ApplicationData.GetLoginServerPort(1));
                Assert.Equal(15001, ApplicationData.GetLoginServerPort(6));
                Assert.Null(GameObject.Find("SceneStarter"));
                Assert.Equal(loadedBefore, SceneManager.LoadedSceneNames.Length);
                Assert.Empty(FrameLoop.Exceptions);

                string[] firstList = ApplicationData.Login_IpList;

                RunStart();

                Assert.Equal(loadedBefore + 1, SceneManager.LoadedSceneNames.Length);
                Assert.Equal("Storage", SceneManager.LoadedSceneNames[SceneManager.LoadedSceneNames.Length - 1]);
                Assert.Same(firstList, ApplicationData.Login_IpList);
                Assert.Null(GameObject.Find("SceneStarter"));
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                ApplicationData.bInitStart = initStart;
                ApplicationData.Login_IpList = ipList;
                ApplicationData.Login_PortList = portList;
                ApplicationData.ClientLanguage = clientLanguage;
                ApplicationData.Game_Language = gameLanguage;
                ServerCommonProperties.country = country;
                FrameLoop.Reset();
                FrameLoop.DataFolder = folder;
                try { Directory.Delete(runFolder, true); } catch (IOException) { }
            }
        }
    }
}
