/*
 * Holds a fixed table of enemy settings, filled once on first access and kept in a static
 * dictionary by key. Dic fills and returns the table, Tem joins its arguments with ":" for an
 * exact lookup, and Lis collects every entry whose key falls under a ":"-separated prefix. Both
 * Tem and Lis call Dic first, so either can be the first call.
 */
using System;
using System.Collections.Generic;
public class EnemyTemplate
{
    protected static Dictionary<string, EnemyTemplate> msData = new Dictionary<string, EnemyTemplate>();
    /// <summary>
    /// Set before the entries are added, so later Dic calls return the table without adding the
    /// same keys again.
    /// </summary>
    protected static bool msIsInit = false;
    public string key;
    public string resources;
    public string instruction;
    public float attackOnce;
    public float intervalTime;
    public string viewAngle;
    public float viewRadiuo;
    public float roteCostTime;
    public static List<EnemyTemplate> Lis(params object[] keys)
    {
        Dic();
        // Each key is followed by ":", so Lis("enemy_ak") builds "enemy_ak:"; with no keys the
        // prefix stays empty and every entry matches.
        string km = string.Empty;
        foreach (object key in keys)
            km += key.ToString() + ":";

        List<EnemyTemplate> lis = new List<EnemyTemplate>();
        foreach (KeyValuePair<string, EnemyTemplate> pair in msData)
            if ((pair.Key.ToString() + ":").StartsWith(km))
                lis.Add(pair.Value);

        return lis;
    }
    public static Dictionary<string, EnemyTemplate> Dic()
    {
        if (!msIsInit)
        {
            msIsInit = true;

            EnemyTemplate itm = new EnemyTemplate();
            itm.key = "enemy_pistol";
            itm.resources = "enemy_pistol";
            itm.instruction = string.Empty;
            itm.attackOnce = 1;// 数量
            itm.intervalTime = 1;//间隔时间
            itm.viewAngle = "(-45,45)";//视角
            itm.viewRadiuo = 100;//视野
            itm.roteCostTime = 0.0005f;
            msData.Add(itm.key, itm);

            itm = new EnemyTemplate();
            itm.key = "enemy_ak";
            itm.resources = "enemy_ak";
            itm.instruction = string.Empty;
            itm.attackOnce = 2;// 数量
            itm.intervalTime = 0.5f;//间隔时间
            itm.viewAngle = "(-45,45)";//视角
            itm.viewRadiuo = 100;//视野
            itm.roteCostTime = 0.0005f;
            msData.Add(itm.key, itm);
        }
        return msData;
    }

    public static EnemyTemplate Tem(params object[] keys)
    {
        Dic();
        // keys[0] is read at once, so at least one key is needed; Tem("a", "b") looks up "a:b".
        System.Text.StringBuilder sb = new System.Text.StringBuilder(keys[0].ToString());
        if (keys.Length > 1)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                sb.Append(":").Append(keys[i].ToString());
            }
        }

        EnemyTemplate result;
        if (msData.TryGetValue(sb.ToString(), out result))
        {
            return result;
        }
        else
        {
            // A key that is not in the table gives null, not an exception.
            return null;
        }
    }
}
