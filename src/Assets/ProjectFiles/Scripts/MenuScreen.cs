/*
 * Drives the main menu: it binds button clicks to analytics events and screen changes, copies the
 * name field into Values.Instance.PlayerName, and on each show chooses between a rate popup, an
 * interstitial ad or nothing. While shown it listens to AdManager.OnRewardedAdRemoved to switch
 * between the two play-button layouts, and HideScreen removes that listener. A separate coroutine
 * fades LoadingBackground toward a target color, and it shares backIsStarted with
 * StartBackgroundLoading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class MenuScreen : UIScreen
{
    public CanvasGroup canvasGroup;

    public RectTransform ScreenContainer;
    public GameObject GameName;
    public GameObject PlayButtonNormal;
    public GameObject PlayButtonMultiple;
    public Button playButton;
    public Button playSmallButton;
    public InputField nameField;
    public Button skinsButton;
    public Button LeaderboardButton;
    public Button ShareButton;
    public GameObject TutorialHolder;
    public Button TutorialBigButton;
    public Button TutorialSmallButton;
    public Button RateButton;
    public GameObject CrossPromo;
    public GameObject SocialMediaButtons;
    public Image LoadingBackground;

    // is background changing
    bool backIsStarted = false;


    private void Awake()
    {
        TutorialBigButton.gameObject.SetActive(true);
    }

    private void Start()
    {
        // The field is filled before the onValueChanged listener is added, so this first
        // assignment does not write back through NameValueChanged.
        nameField.text = Values.Instance.PlayerName;
        // Both play buttons send the same two analytics events and then run StartGame, so either
        // layout behaves the same.
        playButton.onClick.AddListener(() =>
        {
            AnalyticManager.SendEvent(AnalyticManager.MainMenuPlay);
            AnalyticManager.LogUI_ButtonEvent("MainMenu", "Play", null);
            StartGame();
        });
        playSmallButton.onClick.AddListener(() =>
        {
            AnalyticManager.SendEvent(AnalyticManager.MainMenuPlay);
            AnalyticManager.LogUI_ButtonEvent("MainMenu", "Play", null);
            StartGame();

        });
        skinsButton.onClick.AddListener(OpenSkinsScreen);
        LeaderboardButton.onClick.AddListener(ShowLeaderboard);        
        ShareButton.onClick.AddListener(ShareGame);
        TutorialBigButton.onClick.AddListener(HandleTutorialButton);
        TutorialSmallButton.onClick.AddListener(HandleTutorialButton);
        nameField.onValueChanged.AddListener(NameValueChanged);

    }

    public void NameValueChanged(string value)
    {
        // Every edit is stored at once, including an empty string when the field is cleared.
        Values.Instance.PlayerName = value;
    }

    protected override void ShowScreen()
    {
        base.ShowScreen();
        // Each show adds this handler once and HideScreen removes it. The two calls must stay
        // paired, or repeated shows would stack handlers and run it several times per event.
        AdManager.OnRewardedAdRemoved += Handle_StartStrongerPanel;
        GameManager.Instance.isGameStarted = false;
        // Post-game prompts only follow the Screenshot or Result screen. The rate popup takes
        // precedence, and an interstitial is considered only when the rate popup is not allowed
        // for the last survive time.
        if(UIScreenController.Instance.PreviousScreenType == UIScreenType.Screenshot || UIScreenController.Instance.PreviousScreenType == UIScreenType.Result)
        {

            if (RatePopup.Instance.CanShowRate(ScoreManager.LastSurviveTime))
            {
                RatePopup.Instance.ShowPopup();
            }
            else if(AdManager.Instance.CanShowInterstitialAd(ScoreManager.LastSurviveTime))
            {
                // The input-blocking coroutine starts before the ad is shown. The counter is
                // incremented before it is sent as a user property, so the property carries the
                // new count.
                StartCoroutine(WaitForAd());
                DataManager.InterstitialAdCount++;
                AnalyticManager.SetInterstitialFirebaseAnalyticUserProperty(DataManager.InterstitialAdCount);
                AdManager.Instance.ShowInterstitialAd();
            }
        }
        // When a rewarded ad is available, PlayButtonMultiple is shown; otherwise PlayButtonNormal
        // is shown. Handle_StartStrongerPanel repeats this check when the ad state changes.
        if (AdManager.Instance.CanShowRewardedAd())
        {
            PlayButtonMultiple.SetActive(true);
            PlayButtonNormal.SetActive(false);
        }
        else
        {
            PlayButtonMultiple.SetActive(false);
            PlayButtonNormal.SetActive(true);
        }
    }

    protected override void HideScreen()
    {
        base.HideScreen();
        AdManager.OnRewardedAdRemoved -= Handle_StartStrongerPanel;
    }

    void Handle_StartStrongerPanel()
    {
        if (AdManager.Instance.CanShowRewardedAd())
        {
            PlayButtonMultiple.SetActive(true);
            PlayButtonNormal.SetActive(false);
        }
        else
        {
            PlayButtonMultiple.SetActive(false);
            PlayButtonNormal.SetActive(true);
        }
    }

    private void HandleTutorialButton()
    {
        AnalyticManager.SendEvent(AnalyticManager.MainMenuTutorial);
        AnalyticManager.LogUI_ButtonEvent("MainMenu", "Tutorial", null);
        // This entry point writes 0, while StartGame writes 1 before it opens the same tutorial
        // screen.
        TutorialScreen.from = 0;
        UIScreenController.Instance.OpenTutorialScreen();
    }

    private void OpenSkinsScreen()
    {
        AnalyticManager.SendEvent(AnalyticManager.MainMenuSkins);
        AnalyticManager.LogUI_ButtonEvent("MainMenu", "Skins", null);
        UIScreenController.Instance.OpenSkinsScreen();
    }

    private void ShowLeaderboard()
    {
        AnalyticManager.SendEvent(AnalyticManager.MainMenuLeaderboard);
        AnalyticManager.LogUI_ButtonEvent("MainMenu", "Leaderboard", null);
        SocialPlatformsManager.instance.ShowLeaderboard();
    }

    public void ShareGame()
    {
        AnalyticManager.SendEvent(AnalyticManager.MainMenuShareGame);
        AnalyticManager.LogUI_ButtonEvent("MainMenu", "ShareGameLink", null);
        UM_ShareUtility.ShareMedia("Share...", "Best battle royale game on the market! Join #galnelio " + Utils.StorePageURL);
    }

    public void StartGame()
    {
        // Until TutorialScreen.TutorialShowed is true, pressing play opens the tutorial instead of
        // starting a match.
        if (TutorialScreen.TutorialShowed)
        {
            GameManager.Instance.StartGame(GameMode.ClosingBorder, false);
        }
        else
        {
            TutorialScreen.from = 1;
            UIScreenController.Instance.OpenTutorialScreen();
        }
    }

    public void StartStronger()
    {
        // Uses the same mode as StartGame, but passes true as the second argument and skips the
        // tutorial check.
        GameManager.Instance.StartGame(GameMode.ClosingBorder, true);
    }

    IEnumerator WaitForAd()
    {
        // Blocks menu input for 3 seconds. WaitForSecondsRealtime keeps counting even if
        // Time.timeScale is set to 0 during the ad.
        canvasGroup.interactable = false;
        yield return new WaitForSecondsRealtime(3f);
        canvasGroup.interactable = true;
    }
    #region Background Change
    /// <summary>
    /// changes alpha every frame in order to get animation of appear-disappear in image
    /// </summary>
    /// <param name="target"> alpha value that will be targeted</param>
    /// <returns></returns>
    IEnumerator LoadingBackgroundAlphaChange(Color target)
    {
        yield return new WaitUntil(() =>
        {
            // Each frame closes a fraction 5*deltaTime of the remaining gap, about 8% at 60 fps,
            // so the fade slows as it nears the target. It snaps to the target once alpha is
            // within 0.01, or as soon as backIsStarted is cleared.
            LoadingBackground.color = Color.Lerp(LoadingBackground.color,
                target, 5f * Time.deltaTime);
            if (Mathf.Abs(LoadingBackground.color.a - target.a) < 0.01f ||
                !backIsStarted)
            {
                LoadingBackground.color = target;
                return true;
            }
            return false;
        });
        // Clearing the flag lets the next StartBackgroundLoading call begin a new fade.
        backIsStarted = false;
    }
    /// <summary>
    /// if background does not change,starts background loading else restarts
    /// </summary>
    /// <param name="target"> color the background will change to</param>
    public void StartBackgroundLoading(Color target)
    {
        // A call made while a fade is running clears the flag instead of setting it. That makes
        // the running fade snap to its own target on its next frame and end.
        if (!backIsStarted)
        {
            backIsStarted = true;
        }
        else
        {
            backIsStarted = false;
        }
        StartCoroutine(LoadingBackgroundAlphaChange(target));
    }
    #endregion

}
