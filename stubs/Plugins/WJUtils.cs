// Stand-in for the maker's native SDK (WJUtils: native bridge, ads, files). Ads are a plain stand-in:
// an ad is ready while the network is reachable (a test may say otherwise), shows at once and closes
// at once. The store answers every purchase and restore unpaid (UserCancelled); only a test's own
// call to AnswerNextPurchase changes the answer to one request.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class WJUtils
{
    public enum ChartboostLocation
    {
        Default,
        LevelComplete,
    }

    public static Action onInterstitialStart;
    public static Action onInterstitialStop;
    public static Action<string, int> OnGetFreeRewardVideoStart;
    public static Action<string, int> OnGetFreeRewardVideoClose;
    public static Action<int> onAdsClick;

    /// <summary>Set by a test: whether ads are loaded, and whether a played video unlocks its reward.</summary>
    public static bool interstitialLoaded = true, videoLoaded = true, videoUnlocks = true;

    const int PurchaseFinished = 12110, RestoreFinished = 12900, UserCancelled = 100;
    static int? nextPurchaseAnswer;
    static bool bannerVisible;
    static readonly HashSet<string> unlocked = new HashSet<string>();

    static bool Online => Application.internetReachability != NetworkReachability.NotReachable;

    public static GameObject FindGameObjectByNameInAllChildren(GameObject root, string name)
    {
        foreach (Transform child in root.transform)
        {
            if (child.name == name)
                return child.gameObject;
            GameObject found = FindGameObjectByNameInAllChildren(child.gameObject, name);
            if (found != null)
                return found;
        }
        return null;
    }

    public static string GetCachesFolderPath(string sub) => Path.Combine(Application.temporaryCachePath, sub).TrimEnd('/') + "/";

    public static string ReadStreamingAssetsFileAllText(string relativePath) =>
        File.ReadAllText(Path.Combine(Application.streamingAssetsPath, relativePath));

    /// <summary>For a test only: the store's answer (an IapResult code) to the next purchase.</summary>
    public static void AnswerNextPurchase(int result) => nextPurchaseAnswer = result;

    /// <summary>The native bridge. Store requests are answered as a store does, through Iap_Native_Callback.</summary>
    public static void CallAction_Void(int action, string param)
    {
        Debug.Log("WJUtils.CallAction_Void(" + action + ", " + param + ")");
        if (action != PurchaseFinished && action != RestoreFinished)
            return;
        int result = action == PurchaseFinished ? nextPurchaseAnswer ?? UserCancelled : UserCancelled;
        nextPurchaseAnswer = null;
        GameObject store = GameObject.Find("__IAP_MANAGER__");
        if (store != null)
            store.SendMessage("Iap_Native_Callback", action + "##@##" + result + "##@##" + param);
    }

    public static bool IsAdsVisible() => bannerVisible;

    public static void ShowAds(bool top)
    {
        bannerVisible = Online;
        Debug.Log("WJUtils: banner asked for at the " + (top ? "top" : "bottom"));
    }

    public static void HideAds() => bannerVisible = false;
    public static void RemoveAds() => bannerVisible = false;

    public static bool IsInterstitialReady() => Online && interstitialLoaded;

    public static void ShowInterstitial(ChartboostLocation location)
    {
        onInterstitialStart?.Invoke();
        onInterstitialStop?.Invoke();
    }

    public static bool IsGetFreeRewardVideoReady(bool showTips, string key) => Online && videoLoaded;

    public static void PlayGetFreeRewardVideo(string key, bool showTips)
    {
        unlocked.Remove(key);
        OnGetFreeRewardVideoStart?.Invoke(key, 0);
        if (videoUnlocks)
            unlocked.Add(key);
        OnGetFreeRewardVideoClose?.Invoke(key, videoUnlocks ? 1 : 0);
    }

    public static bool IsGetFreeUnlocked(string key) => unlocked.Contains(key);
}
