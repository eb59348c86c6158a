/*
 * Plays a spin animation before starting a ClosingBorder game with the chosen skin. If no rewarded
 * ad is loaded when the popup opens, a free spin plays and the game starts after five seconds.
 * Otherwise one of seven ad spin animations plays, then a rewarded ad is shown, and the game
 * starts only when that ad reports a finished close. The ad result handler is subscribed only
 * while the popup is enabled. ShowScreen activates the object first, because coroutines cannot
 * start on an inactive object.
 */
using UnityEngine;
using System.Collections;

public class TrySkinPopup : MonoBehaviour {
    #region Public Variables

    public Animator SpinAnim;

    #endregion
    #region Private Variables

    private SkinSprites skinData;
    private bool isFree;
    private bool isSpin;

    private WaitForSeconds waitForFreeAnim = new WaitForSeconds(5f);
    private WaitForEndOfFrame wfef = new WaitForEndOfFrame();
    #endregion
    #region Public Properties

    public bool TryButtonClicked
    {
        // The flag is stored in PlayerPrefs as 1 or 0, and a missing key reads as false.
        get { return PlayerPrefs.GetInt("TryButtonClicked", 0) == 1; }
        set { PlayerPrefs.SetInt("TryButtonClicked", (value == true ? 1 : 0)); }
    }

    #endregion

    #region MonoBehaviour Functions

    private void OnEnable()
    {
        AdManager.OnRewardedAdResult += AdManager_OnTryAdWatched;
    }

    void OnDisable()
    {
        AdManager.OnRewardedAdResult -= AdManager_OnTryAdWatched;
        isSpin = false;
    }
    #endregion

    #region Public Functions

    public void ShowScreen(SkinSprites skin)
    {
        gameObject.SetActive(true);
        skinData = skin;
        // Ad availability is sampled once here to pick the branch. StartAd checks it again after
        // the animation, because it can change in the meantime.
        bool free = !AdManager.Instance.IsRewardedAdLoaded();
        Spin(free);
    }

    #endregion

    #region Private Functions

    void Spin(bool free = false)
    {
        isFree = free;
        if (isFree)
        {
            StartCoroutine(StartFree());
        }
        else
        {
            StartCoroutine(StartAd());
        }
    }

    IEnumerator StartFree()
    {
        SpinAnim.Play("SpinFree",0,0);
        yield return waitForFreeAnim;
        StartGameWithSkin();
    }

    IEnumerator StartAd()
    {
        // The int overload excludes the upper bound, so this gives 0 to 6. Animator states SpinAd0
        // through SpinAd6 are needed.
        int spinAnimIndex = Random.Range(0, 7);
        SpinAnim.Play(string.Format("SpinAd{0}", spinAnimIndex), 0, 0);
        // Waiting one frame lets the Animator enter the new state, so the length read next belongs
        // to that state and not the previous one.
        yield return wfef;
        // For example, a 2.5 s clip gives a wait of 3.5 s.
        yield return new WaitForSeconds(SpinAnim.GetCurrentAnimatorStateInfo(0).length+1f);
        if (AdManager.Instance.IsRewardedAdLoaded())
        {
            // The counter rises before the ad is shown, and the new value is sent as a user
            // property.
            DataManager.RewardedAdCount++;
            AnalyticManager.SetRewardedFirebaseAnalyticUserProperty(DataManager.RewardedAdCount);
            AdManager.Instance.ShowRewardedAd(AdManager.RewardedAdFrom.TrySkin);
        }
        else
        {
            StartGameWithSkin();
        }
    }

    void StartGameWithSkin()
    {
        // Deactivating also runs OnDisable, which unsubscribes the ad handler and clears isSpin.
        gameObject.SetActive(false);
        GameManager.Instance.StartGame(GameMode.ClosingBorder,false, skinData);
    }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Other screens share this event, so results are filtered by source. Any result other than
    /// CLOSE_FINISHED closes the popup without starting a game.
    /// </summary>
    void AdManager_OnTryAdWatched(AdManager.RewardedAdFrom from, FyberPlugin.AdStatus status, AdManager.RewardedVideoResult result)
    {
        if (from == AdManager.RewardedAdFrom.TrySkin)
        {
            if (result == AdManager.RewardedVideoResult.CLOSE_FINISHED)
            {
                AnalyticManager.SendEvent("AD_Try");
                AnalyticManager.LogUI_PopupEvent("AD_Try", string.Empty);
                StartGameWithSkin();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
    #endregion

    float currentDist;
    float MaxD;
    float MinD;
    int randWatchPoint;
    float Dist;
}
