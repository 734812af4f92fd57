using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
    [CollectionDefinition("Console", DisableParallelization = true)]
    public class ConsoleCollection { }

    // The log filter of 001_part (global Debug) in front of the engine's Debug.
    [Collection("Console")]
    public class DebugFilterTests
    {
        static string[] Capture(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter sw = new StringWriter();
            Console.SetOut(sw);
            try { action(); }
            finally
            {
                Console.SetOut(old);
                Debug.bShowDebug = true;
                Debug.FilterString = string.Empty;
                Debug.FilterStrings = null;
            }
            return sw.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void FilterPassesOnlyListedTags()
        {
            string[] lines = Capture(() =>
            {
                Debug.FilterString = "net";
                Debug.FilterStrings = new[] { "net", "ui" };
                Debug.Log("net", "sent");
                Debug.Log("battle", "hit");
                Debug.Log("untagged");
                Debug.LogError("error while filtered");
            });
            Assert.Equal(new[] { "net : sent" }, lines);
        }

        [Fact]
        public void LongMessageIsLoggedInChunksOf200()
        {
            string[] lines = Capture(() => Debug.Log("t", new string('x', 446)));
            Assert.Equal(new[] { 200, 200, 50 }, Array.ConvertAll(lines, l => l.Length));
            Assert.StartsWith("t : ", lines[0]);
        }

        [Fact]
        public void NothingIsLoggedWhenOutputIsOff()
        {
            string[] lines = Capture(() =>
            {
                Debug.bShowDebug = false;
                Debug.Log("net", "sent");
                Debug.LogWarning("warn");
            });
            Assert.Empty(lines);
        }
    }
}
