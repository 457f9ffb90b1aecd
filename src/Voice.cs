using UnityEngine;

public static class Voice
{
    /// <summary>
    /// The sound setting, kept in PlayerPrefs under "Voice"; on by default.
    /// </summary>
    public static bool GetVoice()
    {
        return PlayerPrefs.GetInt("Voice", 1) == 1;
    }
}
