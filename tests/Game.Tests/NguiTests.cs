using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The engine stand-in's objects and clock are global: these tests run alone, after the parallel ones, so that
    // another test's FrameLoop.Reset cannot destroy their objects midway.
    [CollectionDefinition("NGUI", DisableParallelization = true)]
    public class NguiCollection { }

    [Collection("NGUI")]
    public class NguiTests
    {
        // A button whose onClick list (set with EventDelegate.Set) calls the project's RequestIcon.SetRequestIcon:
        // clicking it (SendMessage("OnClick"), as the project's screens do) shows the charge time in the icon's label;
        // a button that is not enabled runs nothing.
        [Fact]
        public void ButtonClickRunsItsEventDelegateAndTheRequestIconShowsTheTime()
        {
            RequestIcon icon = new GameObject("request").AddComponent<RequestIcon>();
            icon.p1 = new GameObject("p1");
            icon.p2 = new GameObject("p2");
            icon.chargetime = new GameObject("chargetime").AddComponent<UILabel>();
            UIButton button = new GameObject("button").AddComponent<UIButton>();
            string time = "05:00";
            EventDelegate.Set(button.onClick, () => icon.SetRequestIcon(time));

            button.isEnabled = false;
            button.SendMessage("OnClick");
            Assert.Equal("", icon.chargetime.text);

            button.isEnabled = true;
            button.SendMessage("OnClick");
            Assert.Equal("05:00", icon.chargetime.text);
            Assert.True(icon.p2.activeSelf);
            Assert.False(icon.p1.activeSelf);
            Assert.Null(UIButton.current);
        }
    }
}
