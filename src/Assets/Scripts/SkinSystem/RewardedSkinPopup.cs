/*
 * Popup that unlocks a skin after a number of rewarded ads. ShowScreen must set the item first.
 * Each finished ad tagged for skin opening raises a per-skin count kept in PlayerPrefs, and
 * reaching the item's Limit opens the skin and moves to the congrats screen. It listens for ad
 * results only while enabled.
 */
using FyberPlugin;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardedSkinPopup : MonoBehaviour
{
    #region Public Variables

    public TextMeshProUGUI watchCountText;
    public Button watchButton;
    public Button closeButton;

    #endregion
    #region Private Variables

    private SkinItem item;

    #endregion
    #region Private Properties

    private string watchedTag
    {
        // The key holds the skin's name, so each skin keeps its own count across runs; it needs
        // item to be set.
        get { return string.Format("SkinAdWatched_{0}", item.skinData.name); }
    }

    private int WatchedCount
    {
        get { return PlayerPrefs.GetInt(watchedTag, 0); }
        set { PlayerPrefs.SetInt(watchedTag, value); }
    }

    #endregion

    #region MonoBehaviour Functions

    private void Awake()
    {
        watchButton.onClick.AddListener(WatchAd);
        closeButton.onClick.AddListener(delegate
        {
            gameObject.SetActive(false);
        });
    }

    private void OnEnable()
    {
        AdManager.OnRewardedAdResult += AdManager_OnRewardedAdResult;
    }

    private void OnDisable()
    {
        AdManager.OnRewardedAdResult -= AdManager_OnRewardedAdResult;
    }

    #endregion

    #region Public Functions

    public void ShowScreen(SkinItem skinItem)
    {
        item = skinItem;
        UpdateWatchCountText();
    }

    #endregion

    #region Private Functions

    void WatchAd()
    {
        if (item == null)
        {
            return;
        }

        if (AdManager.Instance.IsRewardedAdLoaded())
        {
            // The counter rises when the ad is requested, before any result arrives.
            DataManager.RewardedAdCount++;
            AnalyticManager.SetRewardedFirebaseAnalyticUserProperty(DataManager.RewardedAdCount);

            AdManager.Instance.ShowRewardedAd(AdManager.RewardedAdFrom.OpenSkin);
        }
        else
        {
            Debug.Log("rewarded ad not loaded");
        }
    }

    void UpdateWatchCountText()
    {
        watchCountText.text = string.Format("{0}/{1}", WatchedCount, item.Limit);
    }

    #endregion

    #region Event Handlers

    void AdManager_OnRewardedAdResult(AdManager.RewardedAdFrom from, AdStatus status, AdManager.RewardedVideoResult result)
    {
        // Results from other ad placements, or arriving before any item was shown, are ignored.
        if (from != AdManager.RewardedAdFrom.OpenSkin || item == null)
        {
            return;
        }

        if (result == AdManager.RewardedVideoResult.CLOSE_FINISHED)
        {
            WatchedCount++;
            UpdateWatchCountText();

            // With a Limit of 3, the third finished ad makes the count 3 and opens the item; using
            // >= also covers counts already past the limit.
            if (WatchedCount >= item.Limit)
            {
                item.OpenItem();
                gameObject.SetActive(false);
                UIScreenController.Instance.OpenCongratsScreen();
            }
        }
    }

    #endregion
}
