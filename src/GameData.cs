using UnityEngine;

public static class GameData
{
    /// <summary>
    /// Whether a reward video restarts the interstitial cooldown. A PlayerPrefs setting, on by default.
    /// </summary>
    public static bool IsResetInterstitialCDAfterVideo()
    {
        return PlayerPrefs.GetInt("ResetInterstitialCDAfterVideo", 1) == 1;
    }
}
