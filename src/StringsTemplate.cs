/*
 * Maps text keys '@1001' through '@1007' to display strings in a static table that Dic fills once
 * on first use. Some texts hold string.Format placeholders: '@1002' takes one argument and '@1006'
 * takes two, so callers format them with that many values.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class StringsTemplate
{
	public string key;
	public string text;
	
	public static List<StringsTemplate> Lis(params object[] keys)
	{
		Dic();
		string sKey = string.Empty;
		foreach (var key in keys)
		{
			sKey += key + ":";
		}
		List<StringsTemplate> liTem = new List<StringsTemplate>();
		foreach (var kv in msData)
		{
			if ((kv.Key + ":").StartsWith(sKey))
			{
				liTem.Add(kv.Value);
			}
		}
		return liTem;
	}
	
	public static Dictionary<string, StringsTemplate> Dic()
	{
		if (!msIsInit)
		{
			msIsInit = true;
			{
				var temItem = new StringsTemplate();
				temItem.key = "@1001";
				temItem.text = "开始游戏";
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StringsTemplate();
				temItem.key = "@1002";
				temItem.text = "第{0}关";
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StringsTemplate();
				temItem.key = "@1003";
				temItem.text = "不了，谢谢";
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StringsTemplate();
				temItem.key = "@1004";
				temItem.text = "领取";
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StringsTemplate();
				temItem.key = "@1005";
				temItem.text = "视频广告获取失败，请检查网络状态";
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StringsTemplate();
				temItem.key = "@1006";
				temItem.text = "{0}/{1}";
				msData.Add(temItem.key, temItem);
			}
			{
				var temItem = new StringsTemplate();
				temItem.key = "@1007";
				temItem.text = "视频广告未就绪，请稍后重试";
				msData.Add(temItem.key, temItem);
			}
		}
		return msData;
	}

    public static StringsTemplate Tem(params object[] keys)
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
        StringsTemplate temItem;
        if (msData.TryGetValue(temKey.ToString(), out temItem))
        {
            return temItem;
        }
        return null;
    }

	protected static Dictionary<string, StringsTemplate> msData = new Dictionary<string, StringsTemplate>();
	protected static bool msIsInit = false;
}
