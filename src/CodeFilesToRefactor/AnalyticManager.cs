/*
 * Sends gameplay and UI analytics to three services: GameAnalytics design events and custom
 * dimensions, Firebase events and user properties, and Facebook app events. The Log methods build
 * the same named parameters twice, once as a dictionary for Facebook and once as Firebase
 * Parameter objects, so both services get matching events under one event name. The dimension and
 * ad-count setters turn a raw count into a coarse bucket by scanning one of the ascending
 * threshold tables held in static fields. Apart from those tables no state is kept, so calls are
 * independent and can come in any order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Firebase.Analytics;
using Facebook.Unity;

public static class AnalyticManager
{
    /// <summary>
    /// Main-menu button identifiers; they are static readonly rather than const, so they are set
    /// when the type is initialised.
    /// </summary>
    public static readonly string MainMenuPlay = "UI_Button_MainMenu_Play";
    public static readonly string MainMenuStartStronger = "UI_Button_MainMenu_StartStronger";
    public static readonly string MainMenuShareGame = "UI_Button_MainMenu_ShareGameLink";
    public static readonly string MainMenuSkins = "UI_Button_MainMenu_Skins";
    public static readonly string MainMenuLeaderboard = "UI_Button_MainMenu_Leaderboard";
    public static readonly string MainMenuControl = "UI_Button_MainMenu_Control";
    public static readonly string MainMenuTutorial = "UI_Button_MainMenu_Tutorial";
    public static readonly string MainMenuFacebook = "UI_Button_MainMenu_Facebook";
    public static readonly string MainMenuTwitter = "UI_Button_MainMenu_Twitter";
    public static readonly string MainMenuYoutube = "UI_Button_MainMenu_Youtube";
    public static readonly string MainMenuInstagram = "UI_Button_MainMenu_Instagram";

    /// <summary>
    /// The same naming pattern for the social buttons on the skin screen.
    /// </summary>
    public static readonly string SkinsFacebook = "UI_Button_SkinScreen_Facebook";
    public static readonly string SkinsTwitter = "UI_Button_SkinScreen_Twitter";
    public static readonly string SkinsYoutube = "UI_Button_SkinScreen_Youtube";
    public static readonly string SkinsInstagram = "UI_Button_SkinScreen_Instagram";

    /// <summary>
    /// Kill buckets: the key is the label that is reported and the value is the bucket's lower
    /// bound. Entries must stay in ascending order with at least two of them, because
    /// SetGameAnalyticCustomDimension01 reads them by position. The last value (125) only has to be
    /// larger than the one before it, since any count above 100 goes straight to "Kills_Inf".
    /// </summary>
    public static Dictionary<string, int> KillDimension = new Dictionary<string, int>()
    {
        {"Kills_0", 0},
        {"Kills_1", 1},
        {"Kills_2", 2},
        {"Kills_3", 3},
        {"Kills_4", 4},
        {"Kills_5", 5},
        {"Kills_10", 10},
        {"Kills_15", 15},
        {"Kills_20", 20},
        {"Kills_25", 25},
        {"Kills_30", 30},
        {"Kills_35", 35},
        {"Kills_40", 40},
        {"Kills_45", 45},
        {"Kills_50", 50},
        {"Kills_60", 60},
        {"Kills_70", 70},
        {"Kills_80", 80},
        {"Kills_100", 100},
        {"Kills_Inf", 125},
    };

    /// <summary>
    /// Victory buckets, read by position in the same way; counts above 50 report "Victories_Inf".
    /// </summary>
    public static Dictionary<string, int> VictoryDimension = new Dictionary<string, int>()
    {
        {"Victories_0", 0},
        {"Victories_1", 1},
        {"Victories_2", 2},
        {"Victories_3", 3},
        {"Victories_4", 4},
        {"Victories_5", 5},
        {"Victories_6", 6},
        {"Victories_7", 7},
        {"Victories_8", 8},
        {"Victories_9", 9},
        {"Victories_10", 10},
        {"Victories_11", 11},
        {"Victories_12", 12},
        {"Victories_13", 13},
        {"Victories_14", 14},
        {"Victories_15", 15},
        {"Victories_20", 20},
        {"Victories_25", 25},
        {"Victories_50", 50},
        {"Victories_Inf", 100},
    };

    /// <summary>
    /// Time buckets begin at 5, not 0, so any time below 10, including zero or negative, reports
    /// "Time_5". Times above 130 report "Time_Inf".
    /// </summary>
    public static Dictionary<string, int> TimeDimension = new Dictionary<string, int>()
    {
        {"Time_5", 5},
        {"Time_10", 10},
        {"Time_15", 15},
        {"Time_20", 20},
        {"Time_25", 25},
        {"Time_30", 30},
        {"Time_35", 35},
        {"Time_40", 40},
        {"Time_45", 45},
        {"Time_50", 50},
        {"Time_55", 55},
        {"Time_60", 60},
        {"Time_70", 70},
        {"Time_80", 80},
        {"Time_90", 90},
        {"Time_100", 100},
        {"Time_110", 110},
        {"Time_120", 120},
        {"Time_130", 130},
        {"Time_Inf", 140},
    };

    /// <summary>
    /// Rewarded-ad thresholds; the bucket is reported as the threshold number in text form, with no
    /// Inf label, so counts above 150 report "250".
    /// </summary>
    public static List<int> RewardedList = new List<int>() { 0, 1, 2, 3, 4, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 60, 75, 100, 150, 250 };
    /// <summary>
    /// A separate list with the same values, so changing one list leaves the other unchanged.
    /// </summary>
    public static List<int> InterstitialList = new List<int>() { 0, 1, 2, 3, 4, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 60, 75, 100, 150, 250 };

    //Game Analytics Send
    public static void SendEvent(string eventName)
    {
        // GameAnalytics design event that carries only its ID.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
    }

    public static void SendEvent(string eventName, float value)
    {
        // Same event, with a numeric value attached.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName, value);
    }

    //Firebase Analytics Send
    public static void SendFirebaseEvent(string eventName)
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName);
    }
    //Facebook Analytics Send
    public static void SendFacebookEvent(string eventName)
    {
        FB.LogAppEvent(eventName);
    }

    //Send all attirubion params.
    public static void SendAttributionEvent(string _attribution, string _utm_source, string _utm_medium, string _utm_campaing)
    {
        // The four values are joined with colons into one design-event ID, so ("a","b","c","d")
        // becomes "a:b:c:d". A null argument becomes an empty segment, because string.Format
        // writes nothing for null.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}:{3}", _attribution, _utm_source, _utm_medium, _utm_campaing));
    }

    public static void LogUI_ButtonEvent(string screenType, string buttonName, AnalyticExtra extra = null)
    {
        // Facebook takes a dictionary, while Firebase takes Parameter objects, so each parameter
        // is written once for each service.
        var parameters = new Dictionary<string, object>();
        parameters["ScreenType"] = screenType;
        parameters["ButtonName"] = buttonName;
        if (extra != null)
        {
            // The indexer overwrites keys, so an extra named "ScreenType" or "ButtonName" replaces
            // that entry in the Facebook parameters.
            parameters[extra.name] = extra.value;
        }
        FB.LogAppEvent("UI_Button", null, parameters);

        // Firebase takes a fixed argument list, so the call with the extra parameter and the call
        // without it are separate branches.
        if (extra != null)
        {
            FirebaseAnalytics.LogEvent("UI_Button",
                new Parameter("ScreenType", screenType),
                new Parameter("ButtonName", buttonName),
                new Parameter(extra.name, extra.value)
            );
        }
        else
        {
            FirebaseAnalytics.LogEvent("UI_Button",
                new Parameter("ScreenType", screenType),
                new Parameter("ButtonName", buttonName)
            );
        }
    }
    /// <summary>
    /// Overload for ad buttons: it adds the ad status and the running ad count to both services.
    /// </summary>
    public static void LogUI_ButtonEvent(string screenType, string buttonName, string adStatus, int adCount)
    {
        var parameters = new Dictionary<string, object>();
        parameters["ScreenType"] = screenType;
        parameters["ButtonName"] = buttonName;
        parameters["AdStatus"] = adStatus;
        parameters["AdCount"] = adCount;
        FB.LogAppEvent("UI_Button", null, parameters);

        FirebaseAnalytics.LogEvent("UI_Button",
            new Parameter("ScreenType", screenType),
            new Parameter("ButtonName", buttonName),
            new Parameter("AdStatus", adStatus),
            new Parameter("AdCount", adCount)
        );
    }
    /// <summary>
    /// Popup event under its own name, "UI_Popup", with a free-form Extra text.
    /// </summary>
    public static void LogUI_PopupEvent(string screenType, string extra)
    {
        var parameters = new Dictionary<string, object>();
        parameters["ScreenType"] = screenType;
        parameters["Extra"] = extra;
        FB.LogAppEvent("UI_Popup", null, parameters);

        FirebaseAnalytics.LogEvent("UI_Popup",
            new Parameter("ScreenType", screenType),
            new Parameter("Extra", extra)
        );
    }

    /// <summary>
    /// "GD_Player" is shared by four methods with different parameter sets; StatusType, present in
    /// every one, tells the variants apart.
    /// </summary>
    public static void LogGD_PlayerSkinEvent(string statusType, string stats, string skinName)
    {
        var parameters = new Dictionary<string, object>();
        parameters["StatusType"] = statusType;
        parameters["Stats"] = stats;
        parameters["SkinName"] = skinName;
        FB.LogAppEvent("GD_Player", null, parameters);

        FirebaseAnalytics.LogEvent("GD_Player",
            new Parameter("StatusType", statusType),
            new Parameter("Stats", stats),
            new Parameter("SkinName", skinName)
        );
    }
    public static void LogGD_PlayerEvent(string statusType, string stats)
    {
        var parameters = new Dictionary<string, object>();
        parameters["StatusType"] = statusType;
        parameters["Stats"] = stats;
        FB.LogAppEvent("GD_Player", null, parameters);

        FirebaseAnalytics.LogEvent("GD_Player",
            new Parameter("StatusType", statusType),
            new Parameter("Stats", stats)
        );
    }
    public static void LogGD_PlayerEvent(string statusType, string stats, float value)
    {
        var parameters = new Dictionary<string, object>();
        parameters["StatusType"] = statusType;
        parameters["Stats"] = stats;
        // The value goes to Facebook as the summable valueToSum and to Firebase as an ordinary
        // "Value" parameter.
        FB.LogAppEvent("GD_Player", value, parameters);

        FirebaseAnalytics.LogEvent("GD_Player",
            new Parameter("StatusType", statusType),
            new Parameter("Stats", stats),
            new Parameter("Value", value)
        );
    }
    /// <summary>
    /// Weapon variant of GD_Player: it sends the player's and the enemy's weapon instead of stats.
    /// </summary>
    public static void LogGD_PlayerWeaponEvent(string statusType, string playerWeapon, string enemyWeapon)
    {
        var parameters = new Dictionary<string, object>();
        parameters["StatusType"] = statusType;
        parameters["PlayerWeapon"] = playerWeapon;
        parameters["EnemyWeapon"] = enemyWeapon;
        FB.LogAppEvent("GD_Player", null, parameters);
        FirebaseAnalytics.LogEvent("GD_Player",
            new Parameter("StatusType", statusType),
            new Parameter("PlayerWeapon", playerWeapon),
            new Parameter("EnemyWeapon", enemyWeapon)
        );
    }

    /// <summary>
    /// Maps a kill count to its bucket label and sets it as both GameAnalytics custom dimension 01
    /// and the Firebase "Kills" user property.
    /// </summary>
    public static void SetGameAnalyticCustomDimension01(int kills)
    {
        // Counts above the second-to-last threshold (100) take the last label directly, so the
        // loop below only has to handle counts up to 100.
        if (kills > KillDimension.Values.ElementAt(KillDimension.Count - 2))
        {
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension01(KillDimension.Keys.ElementAt(KillDimension.Count - 1));
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Kills", KillDimension.Keys.ElementAt(KillDimension.Count - 1));
        }
        else
        {
            // Finds the first threshold above the count and reports the label just before it. For
            // example, 7 stops at 10 and gives "Kills_5", 100 stops at 125 and gives "Kills_100",
            // and a negative count stops at index 1 and gives "Kills_0". Since the count is at
            // most 100 here and the last value is 125, the loop always sets a label.
            for (int i = 1; i < KillDimension.Count; i++)
            {
                if (kills < KillDimension.Values.ElementAt(i))
                {
                    GameAnalyticsSDK.GameAnalytics.SetCustomDimension01(KillDimension.Keys.ElementAt(i - 1));
                    Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Kills", KillDimension.Keys.ElementAt(i - 1));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same bucket scan for victories, set as dimension 02 and the "Victory" property; for example,
    /// 17 gives "Victories_15" and 51 gives "Victories_Inf".
    /// </summary>
    public static void SetGameAnalyticCustomDimension02(int victoryCount)
    {
        if (victoryCount > VictoryDimension.Values.ElementAt(VictoryDimension.Count - 2))
        {
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension02(VictoryDimension.Keys.ElementAt(VictoryDimension.Count - 1));
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Victory", VictoryDimension.Keys.ElementAt(VictoryDimension.Count - 1));
        }
        else
        {
            for (int i = 1; i < VictoryDimension.Count; i++)
            {
                if (victoryCount < VictoryDimension.Values.ElementAt(i))
                {
                    GameAnalyticsSDK.GameAnalytics.SetCustomDimension02(VictoryDimension.Keys.ElementAt(i - 1));
                    Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Victory", VictoryDimension.Keys.ElementAt(i - 1));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same bucket scan for time, set as dimension 03 and the "Time" property; for example, 3 gives
    /// "Time_5", 12 gives "Time_10" and 131 gives "Time_Inf".
    /// </summary>
    public static void SetGameAnalyticCustomDimension03(int time)
    {
        if (time > TimeDimension.Values.ElementAt(TimeDimension.Count - 2))
        {
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension03(TimeDimension.Keys.ElementAt(TimeDimension.Count - 1));
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Time", TimeDimension.Keys.ElementAt(TimeDimension.Count - 1));
        }
        else
        {
            for (int i = 1; i < TimeDimension.Count; i++)
            {
                if (time < TimeDimension.Values.ElementAt(i))
                {
                    GameAnalyticsSDK.GameAnalytics.SetCustomDimension03(TimeDimension.Keys.ElementAt(i - 1));
                    Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Time", TimeDimension.Keys.ElementAt(i - 1));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Passes an arbitrary property straight to Firebase, with no bucketing.
    /// </summary>
    public static void SetFirebaseUserProperty(string name, string property)
    {
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty(name, property);
    }

    /// <summary>
    /// Sets the Firebase "Rewarded" property to the bucket's lower bound in text form. For example,
    /// 7 gives "5", 150 gives "150" because 150 is below 250, and 200 gives "250". Firebase alone
    /// receives it; GameAnalytics gets no dimension here.
    /// </summary>
    public static void SetRewardedFirebaseAnalyticUserProperty(int rewardedCount)
    {
        if (rewardedCount > RewardedList[RewardedList.Count - 2])
        {
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Rewarded", RewardedList[RewardedList.Count - 1].ToString());
        }
        else
        {
            for (int i = 1; i < RewardedList.Count; i++)
            {
                if (rewardedCount < RewardedList[i])
                {
                    Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Rewarded", RewardedList[i-1].ToString());
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same scan over InterstitialList for the "Interstitial" property; for example, 12 gives "10".
    /// </summary>
    public static void SetInterstitialFirebaseAnalyticUserProperty(int interstitialCount)
    {
        if (interstitialCount > InterstitialList[InterstitialList.Count - 2])
        {
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Interstitial", InterstitialList[InterstitialList.Count - 1].ToString());
        }
        else
        {
            for (int i = 1; i < InterstitialList.Count; i++)
            {
                if (interstitialCount < InterstitialList[i])
                {
                    Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Interstitial", InterstitialList[i - 1].ToString());
                    break;
                }
            }
        }
    }

}
