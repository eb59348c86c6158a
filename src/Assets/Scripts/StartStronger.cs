/*
 * Runs the main menu's Start Stronger button. A click logs analytics, then shows a rewarded ad
 * tagged BigButton if one is loaded, or starts a normal game if not. The ad result arrives later
 * through AdManager's event. The handler is subscribed only while the component is enabled.
 */
using FyberPlugin;
using UnityEngine;
using UnityEngine.UI;

public class StartStronger : MonoBehaviour
{
    public MenuScreen menuScreen;
    public Button playStrongerButton;

    private void Awake()
    {
        playStrongerButton.onClick.AddListener(delegate
        {
            AnalyticManager.SendEvent(AnalyticManager.MainMenuStartStronger);
            AnalyticManager.LogUI_ButtonEvent("MainMenu", "StartStronger", null);
          
            
            if(AdManager.Instance.IsRewardedAdLoaded())
            {
                // The counter is raised and reported before the ad shows, whatever its result
                // turns out to be.
                DataManager.RewardedAdCount+=1;
                AnalyticManager.SetRewardedFirebaseAnalyticUserProperty(DataManager.RewardedAdCount);

                AdManager.Instance.ShowRewardedAd(AdManager.RewardedAdFrom.BigButton);

            }
            else
            {
                menuScreen.StartGame();
            }
        });
    }

    private void OnEnable()
    {
        AdManager.OnRewardedAdResult += OnRewardedAdResult;
    }

    private void OnDisable()
    {
        AdManager.OnRewardedAdResult -= OnRewardedAdResult;
    }


    private void OnRewardedAdResult(AdManager.RewardedAdFrom from, AdStatus status, AdManager.RewardedVideoResult result)
    {
        // Results for ads from other sources are ignored, so shared listeners do not double-start
        // a game.
        if (from == AdManager.RewardedAdFrom.BigButton)
        {
            // Only a finished view grants the stronger start; any other result falls back to a
            // plain game, so the player still gets into play.
            if (result == AdManager.RewardedVideoResult.CLOSE_FINISHED)
            {
                AnalyticManager.SendEvent("AD_StartStronger");
                AnalyticManager.SendFirebaseEvent("AD_StartStronger");
                AnalyticManager.SendFacebookEvent("AD_StartStronger");
                
                menuScreen.StartStronger();
                DataManager.TotalStartStrongerCount++;
            }
            else
            {
                menuScreen.StartGame();
            }
        }
    }
}
