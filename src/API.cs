using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Static helpers for vision, colours, saved data and directions.
/// </summary>
public static class API
{
    /// <summary>
    /// True when a collider other than the hero's lies on the straight line from the enemy to the hero.
    /// </summary>
    public static bool HasObstacle(GameObject player, Transform enemy)
    {
        Vector3 from = enemy.position;
        Vector3 to = player.transform.position;
        RaycastHit hit;
        if (Physics.Raycast(from, to - from, out hit, Vector3.Distance(from, to)))
        {
            return hit.collider.gameObject != player;
        }
        return false;
    }

    /// <summary>
    /// "RRGGBB" to an opaque Color.
    /// </summary>
    public static Color HexadecimalToColor(string hex)
    {
        float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
        float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
        float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
        return new Color(r, g, b, 1f);
    }

    /// <summary>
    /// Reads a Vector3 written by Vector3.ToString(), such as "(1.00, 0.00, -2.50)".
    /// </summary>
    public static Vector3 Parse(string str)
    {
        string[] parts = str.Trim().TrimStart('(').TrimEnd(')').Split(',');
        return new Vector3(
            float.Parse(parts[0], CultureInfo.InvariantCulture),
            float.Parse(parts[1], CultureInfo.InvariantCulture),
            float.Parse(parts[2], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The SaveData in the TextAsset at that Resources path, or null when there is none.
    /// </summary>
    public static SaveData GetData(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            return null;
        }
        return JsonUtility.FromJson<SaveData>(asset.text);
    }

    /// <summary>
    /// x and z rounded to one decimal place, y kept.
    /// </summary>
    public static Vector3 AmendPosition(Vector3 pos)
    {
        return new Vector3(Mathf.Round(pos.x * 10f) / 10f, pos.y, Mathf.Round(pos.z * 10f) / 10f);
    }

    /// <summary>
    /// The signed yaw in degrees of from measured from to around +Y (clockwise seen from above is
    /// positive): Angle(Vector3.right, Vector3.forward) is 90.
    /// </summary>
    public static float Angle(Vector3 from, Vector3 to)
    {
        float yawFrom = Mathf.Atan2(from.x, from.z) * Mathf.Rad2Deg;
        float yawTo = Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg;
        return Mathf.DeltaAngle(yawTo, yawFrom);
    }

    /// <summary>
    /// The transform's forward snapped to the nearest of forward, back, left and right.
    /// </summary>
    public static Vector3 CurrentAmendDire(Transform tran)
    {
        Vector3 f = tran.forward;
        if (Mathf.Abs(f.x) > Mathf.Abs(f.z))
        {
            return f.x > 0 ? Vector3.right : Vector3.left;
        }
        return f.z >= 0 ? Vector3.forward : Vector3.back;
    }

    /// <summary>
    /// The list cut into consecutive blocks of at most size items.
    /// </summary>
    public static List<List<T>> GetBlockList<T>(List<T> list, int size)
    {
        List<List<T>> blocks = new List<List<T>>();
        for (int i = 0; i < list.Count; i += size)
        {
            blocks.Add(list.GetRange(i, Mathf.Min(size, list.Count - i)));
        }
        return blocks;
    }
}
