using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Soccer;
using UnityEngine;
using Xunit;

// The engine stand-in's frame loop is one static loop: tests that run frames must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class OutsideTests
    {
        [Fact]
        public void CryptoKeyRefreshKeepsObscuredValuesReadable()
        {
            Inzaghi hp = 1234;
            Figo startTime = 2.5f;

            // what BattleManager.UpdateCryptoKey does every 2.5 seconds
            ObscuredInt.SetNewCryptoKey(Random.Range(1000, 9999999));
            ObscuredFloat.SetNewCryptoKey(Random.Range(1000, 9999999));

            Assert.Equal(1234, (int)hp);
            Assert.Equal(2.5f, (float)startTime);
            hp -= (Inzaghi)234;
            startTime -= (Figo)0.5f;
            Assert.Equal(1000, (int)hp);
            Assert.Equal(2f, (float)startTime);
        }

        [Fact]
        public void PurchaseRefusedByBillingStaysRefused()
        {
            var answers = new List<KeyValuePair<C2SModule.Api, C2SModule.Error>>();
            var args = new List<C2SModule.Parameter>();
            CommonModuleDelegate.Initialize((api, arg, error) => { answers.Add(new KeyValuePair<C2SModule.Api, C2SModule.Error>(api, error)); args.Add(arg); }, true, false);
            FrameLoop.RunFrames(2);
            answers.Clear();
            args.Clear();

            // the store screens' purchase step (PopupPackageShop): record the call, then ask the market
            C2SModule.Parameter param = new C2SModule.Parameter();
            param["pid"] = "package_1";
            ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Purchase;
            C2SModule.Error error;
            Assert.True(C2SModule.Inapp.Purchase(param, out error));
            FrameLoop.RunFrames(2);

            Assert.Single(answers);
            Assert.Equal(ApplicationData.saveC2sApi, answers[0].Key);
            Assert.NotNull(answers[0].Value);
            Assert.True(CommonModuleDelegate.CheckPGSInappError(answers[0].Value));

            // asking again for an unfinished purchase finds none
            ApplicationData.saveC2sApi = C2SModule.Api.INAPP_RESTORE;
            Assert.True(C2SModule.Inapp.Restore(null, out error));
            FrameLoop.RunFrames(2);
            Assert.Equal(2, answers.Count);
            Assert.Equal(ApplicationData.saveC2sApi, answers[1].Key);
            Assert.Null(answers[1].Value);
            Assert.Null(args[1]);
        }

        [Fact]
        public void SignInIsAGuestSignIn()
        {
            var answers = new List<KeyValuePair<C2SModule.Api, C2SModule.Parameter>>();
            CommonModuleDelegate.Initialize((api, arg, error) => answers.Add(new KeyValuePair<C2SModule.Api, C2SModule.Parameter>(api, arg)), true, false);
            FrameLoop.RunFrames(2);
            // the title's callback acts only on the call recorded last
            Assert.Equal(ApplicationData.saveC2sApi, answers[0].Key);
            Assert.Equal(C2SModule.Api.SNS_INITIALIZE, answers[0].Key);
            Assert.False(string.IsNullOrEmpty((string)answers[0].Value["did"]));

            C2SModule.Parameter param = new C2SModule.Parameter();
            param["type"] = "guest";
            C2SModule.Error error;
            Assert.True(C2SModule.Sns.Login(param, out error));
            FrameLoop.RunFrames(2);
            Assert.Equal(C2SModule.Api.SNS_LOGIN, answers[1].Key);
            Assert.False(string.IsNullOrEmpty((string)answers[1].Value["vid"]));
            Assert.Equal("guest", C2SModule.Sns.GetLoginType());
        }

        [Fact]
        public void EventCameraSlideMovesTheCameraAlongThePath()
        {
            FrameLoop.Reset();
            GameObject camera = new GameObject("Main Camera");
            camera.AddComponent<EventCamera>();
            Transform[] movePath = new Transform[3];
            Transform[] lookPath = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                movePath[i] = new GameObject("move" + i).transform;
                movePath[i].position = new Vector3(10f * i, 0f, 0f);
                lookPath[i] = new GameObject("look" + i).transform;
                lookPath[i].position = new Vector3(10f * i, 0f, 5f);
            }
            CameraController controller = new GameObject("CameraController").AddComponent<CameraController>();
            controller.movePath = movePath;
            controller.lookPath = lookPath;
            controller.lookTarget = new GameObject("lookTarget").transform;
            FrameLoop.RunFrames(1);

            controller.SetPercentage(0.5f);
            FrameLoop.RunFrames((int)(5f / FrameLoop.Step) + 5);

            Assert.Equal(0.5f, camera.GetComponent<EventCamera>().percentage, 3);
            Assert.Equal(10f, camera.transform.position.x, 3);
            Assert.Equal(0f, camera.transform.position.z, 3);
        }
    }
}
