using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the battle's reported values, the last one per key, and logs each.
/// </summary>
public class BattleAnalytics
{
    private static BattleAnalytics _instance;

    public static BattleAnalytics instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BattleAnalytics();
            }
            return _instance;
        }
    }

    private Dictionary<string, string> values = new Dictionary<string, string>();

    public void Add(string key, string value)
    {
        values[key] = value;
        Debug.Log(key + ": " + value);
    }
}
