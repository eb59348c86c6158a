/*
 * Singleton that holds store and social link constants, counts app sessions in PlayerPrefs, and on
 * Start raises OnSessionCountChanged and shows at most one social button. Awake keeps the first
 * instance and destroys the game object of any later one.
 */
using UnityEngine;

public class Utils : MonoBehaviour
{
    public static Utils instance;

    #region Store And Social Addresses
    public const string StorePageURL = "https://play.google.com/store/apps/details?id=com.dalravo.galnelio";

    public const string FacebookAppURL = "fb://page/galnelio";
    public const string FacebookPageURL = "https://www.facebook.com/galnelio";
    public const string TwitterAppURL = "twitter://user?screen_name=galnelio";
    public const string TwitterPageURL = "https://twitter.com/galnelio";
    public const string YoutubeAppURL = "youtube://www.youtube.com/c/galnelio";
    public const string YoutubePageURL = "https://www.youtube.com/c/galnelio";
    public const string InstagramAppURL = "instagram://user?username=galnelio";
    public const string InstagramPageURL = "https://www.instagram.com/galnelio";
    #endregion

    public delegate void SessionAction();
    public static event SessionAction OnSessionCountChanged;

    // the menu's social buttons, one per SkinPlatform, in the enum's order
    public GameObject[] platformButtons;

    /// <summary>
    /// Stored under a fixed key, so the count persists across runs and reads 0 until first written.
    /// Its setter is private, so only Start raises it.
    /// </summary>
    public int SessionCount
    {
        get { return PlayerPrefs.GetInt("SessionCount", 0); }
        private set { PlayerPrefs.SetInt("SessionCount", value); }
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
    }

    private void Start()
    {
        // every listener has subscribed in its OnEnable by now
        SessionCount++;
        if (OnSessionCountChanged != null)
        {
            OnSessionCountChanged();
        }

        NextPlatformButton();
    }

    /// <summary>
    /// shows the button of the first platform whose skin is not opened yet, hides the others
    /// </summary>
    public void NextPlatformButton()
    {
        // Shows only the first button in enum order whose platform has an unopened shareable skin.
        // For example, if platform 0 is fully opened and platform 1 is not, button 1 shows and
        // buttons 0 and 2 hide. Null slots are skipped and keep their state.
        bool shown = false;
        for (int i = 0; i < platformButtons.Length; i++)
        {
            if (platformButtons[i] == null)
            {
                continue;
            }

            bool show = !shown && !IsPlatformSkinOpened((SkinPlatform)i);
            platformButtons[i].SetActive(show);
            if (show)
            {
                shown = true;
            }
        }
    }

    private bool IsPlatformSkinOpened(SkinPlatform platform)
    {
        // A platform counts as opened when none of its shareable skins is unopened, so a platform
        // with no shareable skins at all keeps its button hidden.
        foreach (SkinSettings skin in SkinStoreManager.Instance.SkinStore.skins)
        {
            if (skin.skinType == SkinType.Shareable && skin.skinPlatform == platform && !skin.Opened)
            {
                return false;
            }
        }
        return true;
    }
}
