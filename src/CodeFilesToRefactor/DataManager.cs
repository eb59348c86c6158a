/*
 * Keeps per-player counters and the last daily-play marker in PlayerPrefs through static
 * properties. Each property uses a PlayerPrefs key with the same name, and its getter returns a
 * default when that key was never written. Writes go straight through without checks, and nothing
 * here saves PlayerPrefs explicitly.
 */
using UnityEngine;

/// <summary>
/// The class is not static, but every member is, so callers use it without an instance.
/// </summary>
public class DataManager
{
    public static string LastDailyPlayDate
    {
        get
        {
            // "None" marks a player who has never recorded a daily play; callers compare against
            // this text.
            return PlayerPrefs.GetString("LastDailyPlayDate", "None");
        }
        set
        {
            PlayerPrefs.SetString("LastDailyPlayDate", value);
        }
    }

    public static int ConsecutiveDailyPlay
    {
        get
        {
            // The default is 1, not 0, so a fresh player counts as being on the first day of a
            // streak.
            return PlayerPrefs.GetInt("ConsecutiveDailyPlay", 1);
        }
        set
        {
            PlayerPrefs.SetInt("ConsecutiveDailyPlay", value);
        }
    }

    public static int UnlockedSkinCount
    {
        get
        {
            return PlayerPrefs.GetInt("UnlockedSkinCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("UnlockedSkinCount", value);
        }
    }

    public static int InterstitialAdCount
    {
        get
        {
            return PlayerPrefs.GetInt("InterstitialAdCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("InterstitialAdCount", value);
        }
    }

    public static int RewardedAdCount
    {
        get
        {
            return PlayerPrefs.GetInt("RewardedAdCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("RewardedAdCount", value);
        }
    }

    public static int TotalPlayCount
    {
        get
        {
            // Increments such as TotalPlayCount++ read, add and write back as separate PlayerPrefs
            // calls.
            return PlayerPrefs.GetInt("TotalPlayCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TotalPlayCount", value);
        }
    }

    public static int TotalReviveCount
    {
        get
        {
            return PlayerPrefs.GetInt("TotalReviveCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TotalReviveCount", value);
        }
    }

    public static int TotalStartStrongerCount
    {
        get
        {
            return PlayerPrefs.GetInt("TotalStartStrongerCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TotalStartStrongerCount", value);
        }
    }
}
