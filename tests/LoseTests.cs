// The hero dies, the lose panel counts down, declines, goes home or revives him.
using UnityEngine;
using Xunit;

public class LoseTests
{
    /// <summary>
    /// Sends the hero toward (1, 0, -12) for half a second, then Damage(5) removes his full health
    /// of 5 and one frame lets the death take effect.
    /// </summary>
    static Root Dead()
    {
        Root root = Play.Level(1);
        Host.Tap(new Vector3(1, 0, -12));
        Host.Run(0.5f);
        root.player.Damage(5);
        Host.Frame();
        return root;
    }

    [Fact]
    public void DeathEndsTheLevelAndOpensTheLosePanel()
    {
        Root root = Play.Level(1);
        // Enemy 2 is alerted first so the test can show that the hero's death returns it to idle.
        Root.AlarmBegin(root.EnemiesTras[2].position);
        Assert.Equal(StateID.SpottingState, root.Enemies[2].fsm.CurrentStateID);
        root.player.Damage(5);
        Host.Frame();

        Assert.True(root.player.IsDied);
        Assert.True(Play.Logged("LevelEnd level = 1002 result = 0"));
        Assert.Equal(StateID.IdleState, root.Enemies[2].fsm.CurrentStateID);
        Assert.True(Root.GameOver);
        // The lose panel appears only on the frame after GameOver is set.
        Host.Frame();
        Assert.True(ResultLosePanel.instance.gameObject.activeInHierarchy);
        Vector3 at = root.ccPlayerTransform.position;
        // Taps after death must not move the hero.
        Host.Tap(new Vector3(-1, 0, -12));
        Host.Run(1);
        Assert.Equal(at, root.ccPlayerTransform.position);
    }

    [Fact]
    public void LosePanelCountsDownAndTheDeclineButtonWorksOnlyAfterItsFade()
    {
        Root root = Dead();
        Host.Frame();
        ResultLosePanel panel = ResultLosePanel.instance;
        Assert.Equal(string.Format(StringsTemplate.Tem("@1002").text, 2), panel.ccGameLevelText_Text.text);
        // The countdown starts at 8 and reads 5 after 3.1 s.
        Assert.Equal("8", panel.ccCountDownText_Text.text);
        Host.Run(3.1f);
        Assert.Equal("5", panel.ccCountDownText_Text.text);
        Assert.True(panel.ccLoseImage.activeSelf);
        // The decline button ignores presses while its text is under half opaque; by 4.2 s it is
        // fully opaque and works.
        Assert.False(Host.Press("LoseTanKYouButton"));
        Assert.True(panel.ccLoseTanKYouButtonText_Text.color.a < 0.5f);

        Host.Run(1.1f);
        Assert.Equal(1, panel.ccLoseTanKYouButtonText_Text.color.a, 3);
        Assert.True(Host.Press("LoseTanKYouButton"));
        // Declining logs an interstitial ad action whose last entry carries type=2, and a frame
        // later the level restarts.
        Assert.True(Play.Logged("TrackADS adsType=interstitial action=") && Debug.logs[Debug.logs.Count - 1].Contains("type=2"));
        Host.Frame();
        Assert.NotSame(root, Root.instance);
    }

    [Fact]
    public void LosePanelGoesBackToTheLevelStartAfterEightSeconds()
    {
        Root root = Dead();
        Host.Run(7.9f);
        // At 7.9 s the same Root is live; by 8.1 s it is replaced by a fresh level with full
        // health and three enemies.
        Assert.Same(root, Root.instance);
        Host.Run(0.2f);
        Assert.NotSame(root, Root.instance);
        Host.Frame();
        Assert.Equal(5, Root.instance.player.bloodVolume);
        Assert.Equal(3, Root.instance.Enemies.Count);
    }

    [Fact]
    public void LiveButtonRevivesTheHeroWhereHeFell()
    {
        Root root = Dead();
        Vector3 fell = root.ccPlayerTransform.position;
        Host.Run(1.1f);

        // Offline, the live button shows tip "@1005" and the hero stays dead.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.True(Host.Press("LiveButton"));
        Host.Frame();
        Assert.Equal(StringsTemplate.Tem("@1005").text, TipsPanel.instance.ccTipsText_Text.text);
        Assert.True(root.player.IsDied);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Online, the revive happens within the press: full health, white tint, GameOver cleared,
        // panel hidden, same spot.
        Assert.True(Host.Press("LiveButton"));
        Assert.False(root.player.IsDied);
        Assert.Equal(5, root.player.bloodVolume);
        Assert.Equal(Color.white, root.ccPlayerAni_SpriteRenderer.color);
        Assert.False(Root.GameOver);
        Assert.False(ResultLosePanel.instance.gameObject.activeSelf);
        Assert.Equal(fell, root.ccPlayerTransform.position);

        Host.Tap(new Vector3(1, 0, -11));
        Host.Run(0.5f);
        // After reviving, the hero can walk again.
        Assert.True(Vector3.Distance(new Vector3(1, 0, -11), root.ccPlayerTransform.position) < 0.1f);
    }
}
