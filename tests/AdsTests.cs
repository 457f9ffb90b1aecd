/*
 * Drives the ad rules of AdsManager and WJUtils: interstitials refused offline, when not loaded or
 * in cooldown and otherwise shown with time paused; reward videos that show a tip when unavailable
 * and report unlock or cancel; clicks tracked by kind; and the banner, back key and cleanup on
 * scene change. Tests start with Play.Level(1), set static switches such as
 * Application.internetReachability or WJUtils.videoLoaded, and read the results from return
 * values, callbacks, TipsPanel and the TrackADS lines in Debug.logs.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// True when a logged line starts with "TrackADS " and contains the text, so Tracked("") is
    /// true for any tracking line at all.
    /// </summary>
    static bool Tracked(string text) => Debug.logs.Any(l => l.StartsWith("TrackADS ") && l.Contains(text));

    [Fact]
    public void InterstitialIsRefusedOfflineNotReadyAndInCooldownElseShownPaused()
    {
        Play.Level(1);
        int closed = 0;
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(AdsManager.ShowInterstitialAds(AdsManager.EInserType.LevelLose, () => closed++));
        Assert.True(Tracked("adsType=interstitial action=3 type=2 reason=NetworkNotReachable"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Run(31);
        // The cooldown timer is made at the run's first request; 31 s into the run it has run out.
        AdsManager.Time_Last_InsertAds = new GameTimer(string.Empty);
        WJUtils.interstitialLoaded = false;
        Assert.False(AdsManager.ShowInterstitialAds(AdsManager.EInserType.LevelLose, () => closed++));
        Assert.True(Tracked("adsType=interstitial action=3 type=2 reason=NotReady"));
        WJUtils.interstitialLoaded = true;

        // -1 shows that the probe never ran; the probe records the time scale at the moment the ad
        // starts, which must be 0 while it plays and 1 once it has closed.
        float scaleDuringAd = -1;
        System.Action probe = () => scaleDuringAd = Time.timeScale;
        WJUtils.onInterstitialStart += probe;
        Debug.logs.Clear();
        // The finally unhooks the probe from the static event even when the assert fails, so it
        // cannot fire in later tests.
        try { Assert.True(AdsManager.ShowInterstitialAds(AdsManager.EInserType.LevelLose, () => closed++)); }
        finally { WJUtils.onInterstitialStart -= probe; }
        Assert.Equal(0f, scaleDuringAd);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, closed);
        Assert.True(Tracked("adsType=interstitial action=1 type=2 reason=None"));
        Assert.True(Tracked("adsType=interstitial action=2 type=2 reason=None"));

        // 29 s after the shown ad is still inside the cooldown, so this request is refused and
        // closed stays 1.
        Host.Run(29);
        Assert.False(AdsManager.ShowInterstitialAds(AdsManager.EInserType.FromBack, () => closed++));
        Assert.True(Tracked("adsType=interstitial action=3 type=3 reason=Cooldown"));
        Assert.Equal(1, closed);
    }

    [Fact]
    public void RewardVideoTipsWhenUnavailableAndReportsUnlock()
    {
        Play.Level(1);
        var results = new List<bool>();
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.ClickLiveButton, results.Add));
        Host.Frame();
        Assert.True(TipsPanel.instance.gameObject.activeSelf);
        Assert.Equal(StringsTemplate.Tem("@1005").text, TipsPanel.instance.ccTipsText_Text.text);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        WJUtils.videoLoaded = false;
        Assert.False(AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.ClickLiveButton, results.Add));
        Host.Frame();
        Assert.Equal(StringsTemplate.Tem("@1007").text, TipsPanel.instance.ccTipsText_Text.text);
        Assert.Empty(results);

        WJUtils.videoLoaded = true;
        Assert.True(AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.ClickLiveButton, results.Add));
        WJUtils.videoUnlocks = false;
        Debug.logs.Clear();
        // With unlocks off the request still returns true, but the callback gets false and a
        // UserCancel is tracked; with the earlier unlocked show this gives results [true, false].
        Assert.True(AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.ClickLiveButton, results.Add));
        Assert.Equal(new[] { true, false }, results);
        Assert.True(Tracked("adsType=rewardedVideo action=3 type=2 reason=UserCancel"));
    }

    [Fact]
    public void AdClicksAreTrackedByKind()
    {
        Play.Level(1);
        Debug.logs.Clear();
        WJUtils.onAdsClick(1);
        WJUtils.onAdsClick(2);
        WJUtils.onAdsClick(3);
        Assert.True(Tracked("adsType=banner action=4 type=1 reason=None"));
        Assert.True(Tracked("adsType=interstitial action=4 "));
        Assert.True(Tracked("adsType=rewardedVideo action=4 "));
        Debug.logs.Clear();
        WJUtils.onAdsClick(4);
        Assert.False(Tracked(""));
    }

    [Fact]
    public void BaseSceneKeepsBannerHandsBackKeyAndCleansUpOnLeave()
    {
        Play.Level(1);
        Assert.True(WJUtils.IsAdsVisible());
        Debug.logs.Clear();
        // While the banner is visible, 2.1 s pass without a new banner request; once it is hidden,
        // it is asked for again and visible within 2.1 s.
        Host.Run(2.1f);
        Assert.False(Play.Logged("banner asked for"));
        WJUtils.HideAds();
        Assert.True(Play.Until(WJUtils.IsAdsVisible, 2.1f));
        Assert.True(Play.Logged("WJUtils: banner asked for at the bottom"));

        Host.KeyUp(KeyCode.Escape);
        Assert.True(Play.Logged("WJUtils.CallAction_Void(16, )"));

        // A 10 s tween and a looping sound are left running; after the scene load the sound list
        // is empty and one more frame leaves v unchanged, so the tween was stopped too.
        float v = 0;
        DOTween.To(x => v = x, 0, 1, 10);
        Host.Frame();
        WJSound2D.PlayEffect("probe", 1, 0, true);
        Host.LoadScene("Game");
        Assert.Empty(WJSound2D.playing);
        float left = v;
        Host.Frame();
        Assert.Equal(left, v);
    }
}
