/*
 * Holds the store's purchase entries in a static table keyed by single words such as 'GetAll' and
 * 'NoAds'. Each entry has an Icon name, an IapId string and a GetCoin amount. Dic fills the table
 * once on first use; Tem looks up one key and Lis collects keys under a prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class StoreTemplate
{
	public string key;
	public string Icon;
	public string IapId;
	public int GetCoin;
	
	/// <summary>
	/// Keys here have no ':' segments, so Lis("Game") builds 'Game:' and matches only 'Game', not
	/// 'GetAll'.
	/// </summary>
	public static List<StoreTemplate> Lis(params object[] keys)
	{
		Dic();
		string sKey = string.Empty;
		foreach (var key in keys)
		{
			sKey += key + ":";
		}
		List<StoreTemplate> liTem = new List<StoreTemplate>();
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
	/// 'NoAds' carries GetCoin 0, while the other five entries give between 150 and 500.
	/// </summary>
	public static Dictionary<string, StoreTemplate> Dic()
	{
		if (!msIsInit)
		{
			msIsInit = true;
			{
				var temItem = new StoreTemplate();
				temItem.key = "GetAll";
				temItem.Icon = "Store_Get All";
				temItem.IapId = "lb20160302ppprpgetall";
				temItem.GetCoin = 500;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StoreTemplate();
				temItem.key = "Game";
				temItem.Icon = "Store_Get All Games";
				temItem.IapId = "lb20160302ppprpgetgames";
				temItem.GetCoin = 250;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StoreTemplate();
				temItem.key = "Item";
				temItem.Icon = "Store_Get All Items";
				temItem.IapId = "lb20160302ppprpgetitems";
				temItem.GetCoin = 150;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StoreTemplate();
				temItem.key = "NoAds";
				temItem.Icon = "Store_ads";
				temItem.IapId = "lb20160302ppprpremoveads";
				temItem.GetCoin = 0;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StoreTemplate();
				temItem.key = "Dress";
				temItem.Icon = "Store_Get All Decorates";
				temItem.IapId = "lb20160302ppprpgetcostumes";
				temItem.GetCoin = 150;
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StoreTemplate();
				temItem.key = "Pony";
				temItem.Icon = "Store_Get All Pony";
				temItem.IapId = "lb20160302ppprpgetpony";
				temItem.GetCoin = 250;
				msData.Add(temItem.key, temItem);
			}
		}
		return msData;
	}

    /// <summary>
    /// Returns null for an unknown key such as "Coins"; a call with no first argument fails at
    /// keys[0].
    /// </summary>
    public static StoreTemplate Tem(params object[] keys)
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
        StoreTemplate temItem;
        if (msData.TryGetValue(temKey.ToString(), out temItem))
        {
            return temItem;
        }
        return null;
    }

	/// <summary>
	/// Static, so every caller shares one table.
	/// </summary>
	protected static Dictionary<string, StoreTemplate> msData = new Dictionary<string, StoreTemplate>();
	protected static bool msIsInit = false;
}
