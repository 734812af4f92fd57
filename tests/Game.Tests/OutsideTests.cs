/*
 * Covers two engine-side behaviours without a server. Obscured values still read back and do
 * arithmetic correctly after the crypto keys are replaced mid-use. A CameraController, set to a
 * percentage along three path points, moves the EventCamera to that point.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Soccer;
using UnityEngine;
using Xunit;

// The engine stand-in's frame loop is one static loop: tests that run frames must not run at the same time.

namespace Game.Tests
{
    public class OutsideTests
    {
        [Fact]
        public void CryptoKeyRefreshKeepsObscuredValuesReadable()
        {
            // Inzaghi and Figo are built from plain values here and read back through int and
            // float casts.
            Inzaghi hp = 1234;
            Figo startTime = 2.5f;

            // what BattleManager.UpdateCryptoKey does every 2.5 seconds
            ObscuredInt.SetNewCryptoKey(Random.Range(1000, 9999999));
            ObscuredFloat.SetNewCryptoKey(Random.Range(1000, 9999999));

            // Reads after new keys are set must still give the values stored under the old keys,
            // as must arithmetic afterwards: 1234 - 234 = 1000 and 2.5 - 0.5 = 2.
            Assert.Equal(1234, (int)hp);
            Assert.Equal(2.5f, (float)startTime);
            hp -= (Inzaghi)234;
            startTime -= (Figo)0.5f;
            Assert.Equal(1000, (int)hp);
            Assert.Equal(2f, (float)startTime);
        }

        [Fact]
        public void EventCameraSlideMovesTheCameraAlongThePath()
        {
            // Clears the static frame loop, so objects and exceptions left by other tests do not
            // affect this one.
            FrameLoop.Reset();
            GameObject camera = new GameObject("Main Camera");
            camera.AddComponent<EventCamera>();
            Transform[] movePath = new Transform[3];
            Transform[] lookPath = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                movePath[i] = new GameObject("move" + i).transform;
                // Move points run along x at 0, 10 and 20; look points sit 5 ahead on z.
                movePath[i].position = new Vector3(10f * i, 0f, 0f);
                lookPath[i] = new GameObject("look" + i).transform;
                lookPath[i].position = new Vector3(10f * i, 0f, 5f);
            }
            CameraController controller = new GameObject("CameraController").AddComponent<CameraController>();
            controller.movePath = movePath;
            controller.lookPath = lookPath;
            controller.lookTarget = new GameObject("lookTarget").transform;
            // One frame lets the new components initialise before the camera is sent anywhere.
            FrameLoop.RunFrames(1);

            controller.SetPercentage(0.5f);
            // Frames for five seconds at the loop's step, plus five, give the slide time to
            // finish.
            FrameLoop.RunFrames((int)(5f / FrameLoop.Step) + 5);

            Assert.Equal(0.5f, camera.GetComponent<EventCamera>().percentage, 3);
            // Halfway along the 0 to 20 path is x = 10, on the move path's z of 0.
            Assert.Equal(10f, camera.transform.position.x, 3);
            Assert.Equal(0f, camera.transform.position.z, 3);
        }
    }
}
