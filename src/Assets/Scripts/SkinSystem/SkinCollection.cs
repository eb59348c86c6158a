/*
 * Keeps one scene-wide instance that opens condition skins once the player's progress reaches each
 * skin's limit, and records the store indexes of the skins it just opened for a later screen to
 * read. CheckItems walks SkinStoreManager's skin list and picks a progress counter from
 * ScoreManager or SkinStoreManager by the skin's condition. It then calls SetOpenStatus on each
 * entry whose counter has reached its limit. conditionLabelTexts supplies one format string per
 * condition for showing a limit.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinCollection : MonoBehaviour
{
    private static SkinCollection instance;

    public static SkinCollection Instance
    {
        get { return instance; }
    }

    // indexes of the newly unlocked skins that the congrats screen shows
    public List<int> IndexList = new List<int>();

    // {0} is the skin's limit
    public Dictionary<SkinCondition, string> conditionLabelTexts = new Dictionary<SkinCondition, string>()
    {
        {SkinCondition.WatchAd, "Watch {0} ads"},
        {SkinCondition.TotalKill, "Kill {0} enemies"},
        {SkinCondition.DailyPlay, "Play {0} days in a row"},
        {SkinCondition.TotalVictory, "Win {0} games"},
    };

    /// <summary>
    /// The first copy awakened becomes Instance; any later copy destroys its own GameObject, so
    /// Instance keeps pointing at the first.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// opens the condition skins whose kills, daily plays or victories have reached their limit
    /// </summary>
    public void CheckItems()
    {
        List<SkinSettings> skins = SkinStoreManager.Instance.SkinStore.skins;
        for (int i = 0; i < skins.Count; i++)
        {
            SkinSettings skin = skins[i];
            // Skipping skins that are already opened keeps an index from being added to IndexList
            // again when CheckItems runs a second time.
            if (skin.skinType != SkinType.Condition || skin.Opened)
            {
                continue;
            }

            int progress;
            switch (skin.skinCondition)
            {
                case SkinCondition.TotalKill:
                    progress = ScoreManager.TotalKillCount;
                    break;
                case SkinCondition.DailyPlay:
                    progress = SkinStoreManager.ConsecutiveDailyPlay;
                    break;
                case SkinCondition.TotalVictory:
                    progress = ScoreManager.TotalVictories;
                    break;
                default:
                    // watch-ad skins are opened by RewardedSkinPopup
                    continue;
            }

            // Reaching the limit exactly counts: with a limit of 10 and TotalKillCount at 10, the
            // skin opens and its position i is added to IndexList.
            if (progress >= skin.limit)
            {
                skin.SetOpenStatus(true);
                IndexList.Add(i);
            }
        }
    }
}
