using UnityEngine;

/// <summary>
/// Analytics helper. The analytics service is not here: events are only logged.
/// </summary>
public static class RenveVanHelper
{
    public enum ADS_FAILED
    {
        None,
        NetworkNotReachable,
        Cooldown,
        NotReady,
        UserCancel,
    }

    public static int Level;
    public static LevelState levelState;

    public static void RenveVanHelperLevel()
    {
        Level = UserData.GetCurrentLevel();
    }

    public static void TrackADS(string adsType, int action, int type, ADS_FAILED reason)
    {
        // Some callers track without refreshing Level first.
        RenveVanHelperLevel();
        Debug.Log(string.Format("TrackADS adsType={0} action={1} type={2} reason={3} level={4}", adsType, action, type, reason, Level));
    }
}
