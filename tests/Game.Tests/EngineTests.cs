using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EngineTests
    {
        // ObjectDestroy (the project's effect remover) waits DestroyTime on the loop's clock in a coroutine
        // started from Awake, then destroys its object at the end of that frame.
        [Fact]
        public void ObjectDestroyRemovesItsObjectAfterDestroyTime()
        {
            FrameLoop.Reset();
            FrameLoop.Step = 0.1f;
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
    }
}
