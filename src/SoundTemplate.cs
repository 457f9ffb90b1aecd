/*
 * Holds sound settings in a static table keyed 'Group:name', with seven 'Common' clips and two
 * looping 'BGM' tracks. Each entry carries a clip name, delay, loop flag, volume and mutex
 * settings. Dic fills the table once on first use, and Lis and Tem call it before reading, so the
 * order of first access does not matter. Tem builds one exact key from its arguments, while Lis
 * returns every entry under a group prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class SoundTemplate
{
	public string key;
	public string MutexSoundID;
	public string MutexAndStopSoundID;
	public float MutexGapTime;
	public string Name;
	public float Delay;
	public bool IsLoop;
	public float Volume;
	
	/// <summary>
	/// Lis("BGM") builds 'BGM:' and matches both background tracks. Lis("Common", "ak") builds
	/// 'Common:ak:' and matches only that entry, because each key gets a trailing ':' before the
	/// StartsWith test.
	/// </summary>
	public static List<SoundTemplate> Lis(params object[] keys)
	{
		Dic();
		string sKey = string.Empty;
		foreach (var key in keys)
		{
			sKey += key + ":";
		}
		List<SoundTemplate> liTem = new List<SoundTemplate>();
		foreach (var kv in msData)
		{
			if ((kv.Key + ":").StartsWith(sKey))
			{
				liTem.Add(kv.Value);
			}
		}
		return liTem;
	}
	
	/// <summary>
	/// Every entry keeps empty mutex strings and zero gap time except 'Common:coins01', which names
	/// its own key as MutexSoundID and has a 0.5 delay. Each key must be unique or Add throws.
	/// </summary>
	public static Dictionary<string, SoundTemplate> Dic()
	{
		if (!msIsInit)
		{
			msIsInit = true;
			{
				var temItem = new SoundTemplate();
				temItem.key = "Common:button";
				temItem.MutexSoundID = string.Empty;
				temItem.MutexAndStopSoundID = string.Empty;
				temItem.MutexGapTime = 0f;
				temItem.Name = "button";
				temItem.Delay = 0f;
				temItem.IsLoop = false;
				temItem.Volume = 1f;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new SoundTemplate();
				temItem.key = "Common:pistol";
				temItem.MutexSoundID = string.Empty;
				temItem.MutexAndStopSoundID = string.Empty;
				temItem.MutexGapTime = 0f;
				temItem.Name = "pistol";
				temItem.Delay = 0f;
				temItem.IsLoop = false;
				temItem.Volume = 0.6f;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new SoundTemplate();
				temItem.key = "Common:ak";
				temItem.MutexSoundID = string.Empty;
				temItem.MutexAndStopSoundID = string.Empty;
				temItem.MutexGapTime = 0f;
				temItem.Name = "ak";
				temItem.Delay = 0f;
				temItem.IsLoop = false;
				temItem.Volume = 0.6f;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new SoundTemplate();
				temItem.key = "Common:fall";
				temItem.MutexSoundID = string.Empty;
				temItem.MutexAndStopSoundID = string.Empty;
				temItem.MutexGapTime = 0f;
				temItem.Name = "fall";
				temItem.Delay = 0f;
				temItem.IsLoop = false;
				temItem.Volume = 1f;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new SoundTemplate();
				temItem.key = "Common:coins";
				temItem.MutexSoundID = string.Empty;
				temItem.MutexAndStopSoundID = string.Empty;
				temItem.MutexGapTime = 0f;
				temItem.Name = "coins";
				temItem.Delay = 0f;
				temItem.IsLoop = false;
				temItem.Volume = 1f;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new SoundTemplate();
				temItem.key = "Common:coins01";
				temItem.MutexSoundID = "Common:coins01";
				temItem.MutexAndStopSoundID = string.Empty;
				temItem.MutexGapTime = 0f;
				temItem.Name = "coins01";
				temItem.Delay = 0.5f;
				temItem.IsLoop = false;
				temItem.Volume = 0.6f;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new SoundTemplate();
				temItem.key = "Common:complete";
				temItem.MutexSoundID = string.Empty;
				temItem.MutexAndStopSoundID = string.Empty;
				temItem.MutexGapTime = 0f;
				temItem.Name = "complete";
				temItem.Delay = 0f;
				temItem.IsLoop = false;
				temItem.Volume = 1f;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new SoundTemplate();
				temItem.key = "BGM:bgm_background01";
				temItem.MutexSoundID = string.Empty;
				temItem.MutexAndStopSoundID = string.Empty;
				temItem.MutexGapTime = 0f;
				temItem.Name = "bgm_background01";
				temItem.Delay = 0f;
				temItem.IsLoop = true;
				temItem.Volume = 1f;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new SoundTemplate();
				temItem.key = "BGM:bgm_background02";
				temItem.MutexSoundID = string.Empty;
				temItem.MutexAndStopSoundID = string.Empty;
				temItem.MutexGapTime = 0f;
				temItem.Name = "bgm_background02";
				temItem.Delay = 0f;
				temItem.IsLoop = true;
				temItem.Volume = 1f;
				msData.Add(temItem.key, temItem);
			}
		}
		return msData;
	}

    /// <summary>
    /// Tem("Common", "ak") and Tem("Common:ak") reach the same entry because the parts are joined
    /// with ':'. An unknown key returns null rather than throwing, but a call with no arguments
    /// fails on keys[0].
    /// </summary>
    public static SoundTemplate Tem(params object[] keys)
    {
		Dic();
        var temKey = new StringBuilder(keys[0].ToString());
        if (keys.Length > 1)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                temKey.Append(":").Append(keys[i].ToString());
            }
        }
        SoundTemplate temItem;
        if (msData.TryGetValue(temKey.ToString(), out temItem))
        {
            return temItem;
        }
        return null;
    }

	/// <summary>
	/// Filled only by Dic, which hands out this same instance to every caller.
	/// </summary>
	protected static Dictionary<string, SoundTemplate> msData = new Dictionary<string, SoundTemplate>();
	protected static bool msIsInit = false;
}
