/*
 * Checks level 1's interface: the tips panel keeps one instance, shows the latest text and hides
 * on unscaled time, and the return button's click sound follows the "Voice" preference.
 */
using UnityEngine;
using Xunit;

public class UiTests
{
    [Fact]
    public void TipsShowTextAndHideAfterUnscaledSeconds()
    {
        Play.Level(1);
        Root.TipsDisplay("first");
        Host.Frame();
        var panel = TipsPanel.instance;
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("first", panel.ccTipsText_Text.text);
        // With scaled time stopped, the panel can only hide if its countdown uses unscaled time;
        // finally restores the scale for later tests.
        Time.timeScale = 0;
        try
        {
            Host.Run(1);
            Root.TipsDisplay("second");
            Assert.Same(panel, TipsPanel.instance);
            Assert.Equal("second", panel.ccTipsText_Text.text);
            // The second call restarts the timer, which ends between 1.4 and 1.6 seconds after it.
            Host.Run(1.4f);
            Assert.True(panel.gameObject.activeSelf);
            Host.Run(0.2f);
            Assert.False(panel.gameObject.activeSelf);
        }
        finally { Time.timeScale = 1; }
    }

    [Fact]
    public void ButtonClickPlaysSoundOnlyWithVoiceOn()
    {
        Play.Level(1);
        PlayerPrefs.SetInt("Voice", 0);
        WJSound2D.playing.Clear();
        Assert.True(Host.Press("ReturnButton"));
        Assert.DoesNotContain("button", WJSound2D.playing);
        PlayerPrefs.SetInt("Voice", 1);
        Assert.True(Host.Press("ReturnButton"));
        Assert.Contains("button", WJSound2D.playing);
    }
}
