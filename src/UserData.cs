using UnityEngine;

/// <summary>
/// The player's kept progress, backed by PlayerPrefs so it survives a restart.
/// </summary>
public static class UserData
{
    /// <summary>
    /// One int kept in PlayerPrefs under its key.
    /// </summary>
    public class IntValue
    {
        private readonly string key;
        private readonly int defaultValue;

        public IntValue(string key, int defaultValue)
        {
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public int GetValue()
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        /// <summary>
        /// save writes PlayerPrefs to disk at once.
        /// </summary>
        public void SetValue(int value, bool save)
        {
            PlayerPrefs.SetInt(key, value);
            if (save)
            {
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// The tutorial stage, 0..4; 4 means the tutorial is done.
    /// </summary>
    public static readonly IntValue IsNewHelp = new IntValue("IsNewHelp", 0);

    /// <summary>
    /// 1 once a level is passed; one value per LevelTemplate level, indexed by ConstantData.Index.
    /// </summary>
    public static readonly IntValue[] IsPass;

    static UserData()
    {
        IsPass = new IntValue[LevelTemplate.Dic().Count];
        for (int i = 0; i < IsPass.Length; i++)
        {
            IsPass[i] = new IntValue("IsPass_" + (1001 + i), 0);
        }
    }

    public static int GetIsNewHelp()
    {
        return IsNewHelp.GetValue();
    }

    public static int GetCurrentLevel()
    {
        return 1001 + ConstantData.Index;
    }
}
