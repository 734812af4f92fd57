using UnityEngine;
using Xunit;

// The engine stand-in is one scene with one clock for the whole process: OutsideTests.cs turns off parallel tests
// for the assembly, so tests that run frames do not overlap.

namespace Game.Tests
{
    public class EngineTests
    {
        // ObjectDestroy (the project's effect remover) waits DestroyTime on the loop's clock in a coroutine
        // started from Awake, then destroys its object at the end of that frame.
        [Fact]
        public void ObjectDestroyRemovesItsObjectAfterDestroyTime()
        {
            float step = FrameLoop.Step;
            FrameLoop.Reset();
            FrameLoop.Step = 0.1f;
            try
            {
                GameObject effect = new GameObject("effect");
                effect.SetActive(false);
                ObjectDestroy remover = effect.AddComponent<ObjectDestroy>();
                remover.DestroyTime = 1f;
                effect.SetActive(true);

                FrameLoop.RunFrames(5);
                Assert.True(effect != null);

                FrameLoop.RunUntilIdle();
                Assert.True(effect == null);
                Assert.InRange(Time.time, 0.99f, 1.11f);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                FrameLoop.Step = step;
                FrameLoop.Reset();
            }
        }
    }
}
