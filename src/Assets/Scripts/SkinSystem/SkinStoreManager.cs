/*
 * Keeps one scene-wide skin manager and persists skin and menu state in PlayerPrefs. Awake
 * registers the first instance as the static accessor and destroys any later copy, so other
 * scripts reach the serialized skin list through Instance. Random skin picks and the selected-skin
 * lookup both index into that list. On quit or pause, a set SkinScreen flag in
 * UIScreensEnableCheck is saved as the per-version SkinMenuCheck flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkinStoreManager : MonoBehaviour
{
    private static SkinStoreManager instance;

    public enum UIScreens
    {
        None=0,
        MenuScreen=1,
        GameScreen=2,
        CongratsScreen=3,
        SkinScreen=4
    }
    /// <summary>
    /// Every screen starts false; the quit and pause handlers read only the SkinScreen entry.
    /// </summary>
    public Dictionary<UIScreens, bool> UIScreensEnableCheck = new Dictionary<UIScreens, bool>()
    {
        {UIScreens.None, false},
        {UIScreens.MenuScreen, false},
        {UIScreens.GameScreen, false},
        {UIScreens.CongratsScreen, false},
        {UIScreens.SkinScreen, false},

    };

    public static SkinStoreManager Instance
    {
        get { return instance; }
    }

    [SerializeField]
    private SkinStore skinStore;

    public static string LastDailyPlayDate
    {
        get { return PlayerPrefs.GetString("LastDailyPlayDate", "None"); }
        set { PlayerPrefs.SetString("LastDailyPlayDate", value); }
    }

    public static int ConsecutiveDailyPlay
    {
        // Defaults to 1 when nothing has been saved yet.
        get { return PlayerPrefs.GetInt("ConsecutiveDailyPlay", 1); }
        set { PlayerPrefs.SetInt("ConsecutiveDailyPlay", value); }
    }

    protected static string GetVersion
    {
        get { return Application.version; }
    }

    /// <summary>
    /// The key ends in Application.version, so each app version keeps its own flag and a new
    /// version reads the default of false.
    /// </summary>
    public static bool SkinMenuCheck
    {
        get { return PlayerPrefs.GetInt("SkinMenuCheck_" + GetVersion, 0) == 1; }
        set { PlayerPrefs.SetInt("SkinMenuCheck_" + GetVersion, value ? 1: 0);  }
    }


    public int SelectedSkinIndex
    {
        get { return PlayerPrefs.GetInt("SelectedSkinIndex", 0); }
        set { PlayerPrefs.SetInt("SelectedSkinIndex", value); }
    }

    public SkinStore SkinStore
    {
        get { return skinStore; }
    }

    void Awake()
    {
        // Instance stays null until the first Awake, so callers reached before then get null.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public int SkinCount()
    {
        return skinStore.skins.Count;
    }

    public SkinSprites GetRandomSkin()
    {
        int _skinindex = GetRandomSkinIndex();

        // Index 0 chooses one of several sprite sets on each call; every other index returns its
        // single fixed set.
        if (_skinindex == 0)
        {
            return skinStore.skins[_skinindex].RandomMultipleSkinSprite();
        }
        else
        {
            return skinStore.skins[_skinindex].SkinSprites;
        }
    }

    public int GetRandomSkinIndex()
    {
        // The int overload excludes the upper bound, giving 0 to 99: 0 to 24 picks index 0 (25%),
        // 25 to 50 picks 1 to 4 (26%), and 51 to 99 picks from 1 up to the last skin (49%).
        int randomPercent = UnityEngine.Random.Range(0, 100);

        if (randomPercent <= 50)
        {
            if (randomPercent < 25)
            {
                return 0;
            }
            else
            {
                return UnityEngine.Random.Range(1, 5);
            }
        }
        else
        {
            return UnityEngine.Random.Range(1, skinStore.skins.Count);
        }
    }

    void OnApplicationQuit()
    {
        if (UIScreensEnableCheck[UIScreens.SkinScreen])
        {
            SkinMenuCheck = true;
        }
       
    }

    void OnApplicationPause(bool paused)
    {

        if (paused)
        {
            if (UIScreensEnableCheck[UIScreens.SkinScreen])
            {
                SkinMenuCheck = true;
            }
        }
    }
    internal SkinSprites GetSelectedSkin()
    {
        // The saved index must exist in the list and its skin must be opened; for example, a saved
        // 7 with five skins fails the check.
        if (skinStore.skins.Count - 1 >= SelectedSkinIndex && skinStore.skins[SelectedSkinIndex].Opened)

        {
            return skinStore.skins[SelectedSkinIndex].SkinSprites;
        }
        else
        {
            // The reset is written back to PlayerPrefs, so later reads also start from skin 0.
            SelectedSkinIndex = 0;
            return skinStore.skins[SelectedSkinIndex].SkinSprites;
        }
    }

}
