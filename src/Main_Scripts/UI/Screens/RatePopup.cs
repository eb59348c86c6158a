/*
 * Offers a rate-the-game panel after a long enough round, until the player taps rate. The rated
 * flag lives in PlayerPrefs, so it survives restarts. Rate opens the store page, sets the flag and
 * hides the panel. The later button only hides it, so the popup can be offered again.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatePopup : MonoBehaviour
{
    private static RatePopup instance;

    public GameObject panel;
    public Button rateButton;
    public Button laterButton;

    // the shortest round (seconds survived) after which the popup is offered
    [SerializeField]
    private float minSurviveTime = 60f;

    public static RatePopup Instance
    {
        get { return instance; }
    }

    private static bool Rated
    {
        get { return PlayerPrefs.GetInt("GameRated", 0) == 1; }
        set { PlayerPrefs.SetInt("GameRated", value ? 1 : 0); }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        rateButton.onClick.AddListener(Rate);
        laterButton.onClick.AddListener(HidePopup);
    }

    public bool CanShowRate(float lastSurviveTime)
    {
        // With the default of 60, a 59.5-second round gives false and a 60-second round gives
        // true, unless the game was already rated.
        return !Rated && lastSurviveTime >= minSurviveTime;
    }

    public void ShowPopup()
    {
        panel.SetActive(true);
        AnalyticManager.SendEvent("UI_Popup_Rate");
        AnalyticManager.LogUI_PopupEvent("Rate", string.Empty);
    }

    void Rate()
    {
        Application.OpenURL(Utils.StorePageURL);
        Rated = true;
        HidePopup();
    }

    void HidePopup()
    {
        panel.SetActive(false);
    }
}
