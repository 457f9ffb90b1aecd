/*
 * Holds per-level gold rewards as a static table keyed by level id strings '1001' through '1020',
 * each with BossGoldReward 20 and CommonGoldReward 15. Dic fills the table on first use and
 * returns the shared dictionary. Lis and Tem both call Dic first, so either one can be the first
 * access. Tem finds one entry by exact key, and Lis gathers entries whose key begins with whole
 * colon-separated segments.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class LevelTemplate
{
	public string key;
	public int BossGoldReward;
	public int CommonGoldReward;
	
	/// <summary>
	/// Builds a prefix such as '1001:' from the keys and compares it with each key plus ':', so
	/// only whole segments match: Lis(1001) finds '1001', Lis(100) finds nothing, and Lis() with no
	/// keys matches every entry. The list follows the dictionary's enumeration order.
	/// </summary>
	public static List<LevelTemplate> Lis(params object[] keys)
	{
		Dic();
		string sKey = string.Empty;
		foreach (var key in keys)
		{
			sKey += key + ":";
		}
		List<LevelTemplate> liTem = new List<LevelTemplate>();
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
	/// msIsInit is set before filling, so later calls skip the block and return the same
	/// dictionary. Callers get the live table, so changes they make to it are seen by Lis and Tem.
	/// Adding a key already present would make Dictionary.Add throw.
	/// </summary>
	public static Dictionary<string, LevelTemplate> Dic()
	{
		if (!msIsInit)
		{
			msIsInit = true;
			{
				var temItem = new LevelTemplate();
				temItem.key = "1001";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1002";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1003";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1004";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1005";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1006";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1007";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1008";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1009";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1010";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1011";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1012";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1013";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1014";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1015";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1016";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1017";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1018";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1019";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new LevelTemplate();
				temItem.key = "1020";
				temItem.BossGoldReward = 20;
				temItem.CommonGoldReward = 15;
				msData.Add(temItem.key, temItem);
			}
		}
		return msData;
	}

    /// <summary>
    /// Joins the keys with ':' using ToString, so Tem(1001) and Tem("1001") both find '1001', while
    /// Tem(1, 2) looks up '1:2' and returns null. At least one key is needed because keys[0] is
    /// read unconditionally.
    /// </summary>
    public static LevelTemplate Tem(params object[] keys)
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
        LevelTemplate temItem;
        if (msData.TryGetValue(temKey.ToString(), out temItem))
        {
            return temItem;
        }
        return null;
    }

	/// <summary>
	/// Shared by all callers for the life of the program and filled only by Dic.
	/// </summary>
	protected static Dictionary<string, LevelTemplate> msData = new Dictionary<string, LevelTemplate>();
	protected static bool msIsInit = false;
}
