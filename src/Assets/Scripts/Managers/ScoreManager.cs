/*
 * Keeps the last round's rank, kills and survive time in static fields for the current run only.
 * Lifetime totals live in PlayerPrefs under fixed keys, so they persist across runs and read as
 * zero until first written.
 */
using UnityEngine;

public static class ScoreManager
{
    //Last round
    public static int LastRank;
    public static int LastKill;
    public static float LastSurviveTime;

    //Totals, kept across runs
    public static int TotalKillCount
    {
        get { return PlayerPrefs.GetInt("TotalKillCount", 0); }
        set { PlayerPrefs.SetInt("TotalKillCount", value); }
    }

    public static int TotalVictories
    {
        get { return PlayerPrefs.GetInt("TotalVictories", 0); }
        set { PlayerPrefs.SetInt("TotalVictories", value); }
    }

    public static float TotalPlayTime
    {
        get { return PlayerPrefs.GetFloat("TotalPlayTime", 0f); }
        set { PlayerPrefs.SetFloat("TotalPlayTime", value); }
    }
}
