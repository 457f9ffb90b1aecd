/// <summary>
/// Shared helpers for texts, sounds and ads.
/// </summary>
public static class Common
{
    public enum AdsPosition
    {
        Bottom,
        Top,
    }

    /// <summary>
    /// The StringsTemplate text of key, or the key itself when it is unknown.
    /// </summary>
    public static string GetString(string key)
    {
        StringsTemplate tem = StringsTemplate.Tem(key);
        return tem != null ? tem.text : key;
    }

    /// <summary>
    /// Plays the SoundTemplate entry of key; an unknown key plays nothing.
    /// </summary>
    public static void PlaySoundEffect(string key)
    {
        SoundTemplate tem = SoundTemplate.Tem(key);
        if (tem == null)
        {
            return;
        }
        WJSound2D.PlayEffect(tem.Name, tem.Volume, tem.Delay, tem.IsLoop);
    }

    /// <summary>
    /// Shows the interstitial. The two flags were for the native ad SDK and are not used here.
    /// </summary>
    public static void ShowChartBoost(bool showLoading, bool force, WJUtils.ChartboostLocation location)
    {
        WJUtils.ShowInterstitial(location);
    }

    public static void ShowAds(AdsPosition position)
    {
        WJUtils.ShowAds(position == AdsPosition.Top);
    }
}
