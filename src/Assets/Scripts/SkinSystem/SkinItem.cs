/*
 * Drives one card in the skin store UI. Initialize reads the skin's settings from SkinStoreManager
 * by skinIndex and fills in sprites, name and colours, then AssingButtons runs the setup for the
 * skin's type: multiple variants, condition-locked, or unlocked by sharing. Unlock state is kept
 * in PlayerPrefs under a key built from the skin's name and mirrored into the settings object
 * through SetOpenStatus. Selection goes out through the static OnSkinItemSelected event with
 * skinIndex, and an item counts as selected when the store's SelectedSkinIndex matches it;
 * SelectItem and DeselectItem only change visuals.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
    /// <summary>
    /// The event is static, so every listener receives the index of any card whose select button is
    /// pressed, not just one card's.
    /// </summary>
    public delegate void SkinItemAction(int skinIndex);
    public static event SkinItemAction OnSkinItemSelected;
    [HideInInspector]
    public SkinType skinType;
    public TextMeshProUGUI itemName;
    public Button selectButton;
    public Image itemImage;
    public Image hand1Image;
    public Image hand2Image;
    public Image SkinBack;
    public Sprite defaultSkinBackSprite;
    public Sprite SelectedSkinBackSprite;
    /// <summary>
    /// Tinted with the skin's SkinHue in SetData, but only for skins that are not MutipleSkin.
    /// </summary>
    public Image[] CardHolderPieces;

    public GameObject lockImage;

    [HideInInspector]
    public double timeLimit;

    public GameObject selectedPanel;
    public GameObject selectedButton;
    /// <summary>
    /// Index into SkinStoreManager.Instance.SkinStore.skins; it must be set before Initialize,
    /// because SetData, openedTag and selected all read it.
    /// </summary>
    public int skinIndex;
    public bool isNew;
    public bool showFirstScreen;
    public GameObject newBanner;

    [HideInInspector]
    public SkinSettings skinData;
    private bool initialized;

    /// <summary>
    /// The null check lets a card be pressed when nothing has subscribed yet.
    /// </summary>
    public void FireItemSelectEvent()
    {
        if (OnSkinItemSelected != null)
            OnSkinItemSelected(skinIndex);
    }

    /// <summary>
    /// The PlayerPrefs key comes from the skin's display name, not its index. For example, a skin
    /// named Ninja uses "Skin_Ninja", so two skins with the same name share one unlock flag.
    /// </summary>
    protected string openedTag
    {
        get { return string.Format("Skin_{0}", SkinStoreManager.Instance.SkinStore.skins[skinIndex].name); }
    }

    /// <summary>
    /// Stored as int 1 or 0; a key that was never written reads as 0, so every skin starts locked.
    /// </summary>
    public bool Opened
    {
        get
        {
            return PlayerPrefs.GetInt(openedTag, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(openedTag, value ? 1 : 0);
        }
    }

    /// <summary>
    /// Read fresh on each access, so it follows whatever the store currently has selected.
    /// </summary>
    public bool selected
    {
        get
        {
            return SkinStoreManager.Instance.SelectedSkinIndex == skinIndex;
        }
    }

    /// <summary>
    /// The initialized guard keeps repeated calls from running SetData again, which would register
    /// the select button listener a second time.
    /// </summary>
    public void Initialize()
    {
        if (!initialized)
        {
            initialized = true;
            SetData();
            AssingButtons();
        }
    }

    /// <summary>
    /// Needs skinData before anything else, so this runs first; AssingButtons depends on the fields
    /// set here.
    /// </summary>
    protected virtual void SetData()
    {
        skinData = SkinStoreManager.Instance.SkinStore.skins[skinIndex];
        skinType = skinData.skinType;
        // Multi-variant skins show their first variant here with no cardholder tint;
        // MultipleSkinItemStart later swaps in the remembered variant.
        if (SkinStoreManager.Instance.SkinStore.skins[skinIndex].skinType == SkinType.MutipleSkin)
        {
            itemImage.sprite = skinData.multipleSkinSprites[0].skin;
            hand1Image.sprite = skinData.multipleSkinSprites[0].hands;
            hand2Image.sprite = skinData.multipleSkinSprites[0].hands;
        }
        else
        {
            itemImage.sprite = skinData.SkinSprites.skin;
            hand1Image.sprite = skinData.SkinSprites.hands;
            hand2Image.sprite = skinData.SkinSprites.hands;
            SetCardholderColor(skinData.SkinSprites.SkinHue);
        }
        itemName.text = skinData.name;
        timeLimit = skinData.watchAgainHourLimit;
        selectButton.onClick.AddListener(FireItemSelectEvent);

        // The new banner appears only when this card is flagged new and the static SkinMenuCheck
        // is still false.
        if (isNew && !SkinStoreManager.SkinMenuCheck)
        {
            newBanner.SetActive(true);
        }
        
        // Condition skins wire their ad and try buttons here, once, under the Initialize guard.
        if (skinData.skinType == SkinType.Condition)
        {
            ConditionSkinItemAwake();
        }
     }
   
    /// <summary>
    /// Runs each time the card becomes active, so condition labels and progress counters show
    /// current values. It reads skinData, which SetData assigns.
    /// </summary>
    private void OnEnable()
    {
        if (skinData.skinType == SkinType.Condition)
        {
            ConditionSkinItemEnable();
        }
       
    }

    /// <summary>
    /// Runs after SetData, because each branch reads skinData.skinType and the sprites already
    /// assigned.
    /// </summary>
    protected virtual void AssingButtons()
    {
        if (showFirstScreen && !SkinStoreManager.SkinMenuCheck)
        {
            SetScreenPosition();
        }

        if (skinData.skinType == SkinType.MutipleSkin)
        {
            MultipleSkinItemStart();
        }
        else if (skinData.skinType == SkinType.Condition)
        {
            ConditionSkinItemStart();
        }
        else if (skinData.skinType == SkinType.Shareable)
        {
            ShareableSkinItemStart();
        }
    }

    //##############################################################################################

    public virtual void OpenItem()
    {
        // Writes the PlayerPrefs flag and the settings object's flag, so both stay in step.
        Opened = true;
        skinData.SetOpenStatus(true);
        // Raising the select event right after unlocking lets the store select the new skin
        // straight away.
        FireItemSelectEvent();
        itemImage.color = Color.white;
        hand1Image.gameObject.SetActive(true);
        hand2Image.gameObject.SetActive(true);

        shareButton.gameObject.SetActive(false);
        lockImage.gameObject.SetActive(false);
        
        conditionArea.SetActive(false);
        Lock.SetActive(false);

        // Records the unlocked index in the shared SkinCollection list. Repeated calls add the
        // same index again.
        SkinCollection.Instance.IndexList.Add(skinIndex);
        
        //Analytics
        DataManager.UnlockedSkinCount++;
        // Analytics event names include the skin name, so each skin gets its own event.
        AnalyticManager.SendEvent(string.Format("GD_Player_Progress_Skins_Unlocked_{0}", skinData.name));
        AnalyticManager.LogGD_PlayerSkinEvent("Progress", "Skins_Unlocked", skinData.name);
        AnalyticManager.SetFirebaseUserProperty("UnlockedSkinCount", DataManager.UnlockedSkinCount.ToString());
    }

    /// <summary>
    /// Only changes how the card looks; which skin is selected is decided by the store through
    /// SelectedSkinIndex.
    /// </summary>
    public virtual void SelectItem()
    {
        SkinBack.sprite = SelectedSkinBackSprite;
        selectedPanel.SetActive(true);
        selectedButton.SetActive(true);
        selectButton.gameObject.SetActive(false);


        if (skinType == SkinType.MutipleSkin)
        {
            // Multi-variant cards also swap the info background, then move the selected panel to
            // (0, -400) and stretch it to 1.21 on y.
            infoBack.sprite = SelectedInfoBackSprite;
            selectedPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -400f);
            selectedPanel.GetComponent<RectTransform>().localScale = new Vector3(1f, 1.21f, 1f);
        }
    }

    /// <summary>
    /// Restores the default back and info sprites and shows the select button again.
    /// </summary>
    public virtual void DeselectItem()
    {
        SkinBack.sprite = defaultSkinBackSprite;
        selectedPanel.SetActive(false);
        selectedButton.SetActive(false);
        selectButton.gameObject.SetActive(true);

        if (skinType == SkinType.MutipleSkin)
        {
            infoBack.sprite = defaultInfoBackSprite;
        }
    }

    /// <summary>
    /// Multiplying by (1, 0) keeps only the x part of a vector.
    /// </summary>
    Vector2 v2PosX = new Vector2(1f, 0f);

    /// <summary>
    /// Scrolls the parent grid so that a card past index 3 is in view. For example, with grid
    /// spacing.x 20 and card width 300, index 5 gives 20 + 320 × 5 − 3 = 1617, so the parent's
    /// localPosition becomes (−1617, 0, 0). Cards 0 to 3 leave the parent where it is.
    /// </summary>
    public void SetScreenPosition()
    {
        const float value = 3f;
        if (skinIndex > 3)
        {
            GameObject OpenedPanel = transform.parent.gameObject;

            Vector2 ScreenRemoved = new Vector2((OpenedPanel.GetComponent<GridLayoutGroup>().spacing.x + ((GetComponent<RectTransform>().sizeDelta.x + OpenedPanel.GetComponent<GridLayoutGroup>().spacing.x) * skinIndex) - value), 0);

            transform.parent.localPosition = -ScreenRemoved * v2PosX;
        }
    }

    /// <summary>
    /// Unity calls this when the app loses or regains focus; only share-unlock skins use it, to
    /// notice that an external app was opened.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (skinData.skinType == SkinType.Shareable)
        {
            ShareableItemOnApplicationPause(paused);

        }

    }

    private void SetCardholderColor(Color c)
    {
        for (int i = 0; i < CardHolderPieces.Length; i++)
        {
            CardHolderPieces[i].color = c;
        }
    }

    //Multiple Skin Functions
    #region MULTIPLESKIN
    [Space(20)]
    public GameObject MultipleSkinButtons;

    public Image infoBack;
    public Sprite defaultInfoBackSprite;
    public Sprite SelectedInfoBackSprite;

    public Button nextButton;
    public Button prevButton;
    public Image ColorPicker;
    /// <summary>
    /// Position of the currently shown variant within skinData.multipleSkinSprites; the next and
    /// prev handlers wrap it.
    /// </summary>
    int multipleIndex;
    int multipleSkinCount;

    /// <summary>
    /// Multi-variant skins are always marked open, so they never show lock UI.
    /// </summary>
    void MultipleSkinItemStart()
    {
        multipleSkinCount = skinData.multipleSkinSprites.Length;
        MultipleSkinButtons.SetActive(true);

        Opened = true;

        skinData.SetOpenStatus(true);


        if (Opened)
        {
            hand1Image.gameObject.SetActive(true);
            hand2Image.gameObject.SetActive(true);
        }

        if (selected)
        {
            MultipleSkinSelectItem();
            skinIndex = SkinStoreManager.Instance.SelectedSkinIndex;
        }
        else
        {
            DeselectItem();
            skinIndex = 0;
        }

        // skinData.SkinSprites holds the last variant chosen, because the next and prev handlers
        // write back into it. The card therefore reopens on that variant.
        itemImage.sprite = skinData.SkinSprites.skin;
        hand1Image.sprite = skinData.SkinSprites.hands;
        hand2Image.sprite = skinData.SkinSprites.hands;
        ColorPicker.color = skinData.SkinSprites.SkinHue;
        // SkinSprites must equal one of the multipleSkinSprites entries. If it does not, IndexOf
        // returns −1 and the indexing on the next line throws.
        multipleIndex = Array.IndexOf(skinData.multipleSkinSprites, skinData.SkinSprites);
        skinData.SkinSprites = skinData.multipleSkinSprites[multipleIndex];
        itemName.text = skinData.name;

        // Steps forward with wrap-around. With 3 variants, index 2 becomes 3 and then resets to 0.
        // The select event fires again only when this card is selected, so the store picks up the
        // new variant.
        nextButton.onClick.AddListener(delegate
        {
            multipleIndex++;
            if (multipleIndex >= multipleSkinCount)
            {
                multipleIndex = 0;
            }
            skinData.SkinSprites = skinData.multipleSkinSprites[multipleIndex];
            itemImage.sprite = skinData.SkinSprites.skin;
            hand1Image.sprite = skinData.SkinSprites.hands;
            hand2Image.sprite = skinData.SkinSprites.hands;
            ColorPicker.color = skinData.SkinSprites.SkinHue;

            if (selected)
                FireItemSelectEvent();
        });

        // Steps back with wrap-around. With 3 variants, index 0 becomes −1 and then resets to 2.
        prevButton.onClick.AddListener(delegate
        {
            multipleIndex--;
            if (multipleIndex < 0)
            {
                multipleIndex = multipleSkinCount - 1;
            }
            skinData.SkinSprites = skinData.multipleSkinSprites[multipleIndex];
            itemImage.sprite = skinData.SkinSprites.skin;
            hand1Image.sprite = skinData.SkinSprites.hands;
            hand2Image.sprite = skinData.SkinSprites.hands;
            ColorPicker.color = skinData.SkinSprites.SkinHue;

            if (selected)
                FireItemSelectEvent();
        });

    }

    

    void MultipleSkinSelectItem()
    {
        SelectItem();
    }
    #endregion
    #region SHAREABLESKIN

    [Space(20)]
    public Button shareButton;

    /// <summary>
    /// Static callback raised with the platform once a share skin unlocks through its routine.
    /// </summary>
    public static Action<SkinPlatform> isOpen;

    [HideInInspector]
    public SkinPlatform platform;
    public Sprite[] shareButtonImages;

    /// <summary>
    /// pageOpening blocks further share taps while a routine is running. leftApp is set by the
    /// pause callback while the routine waits.
    /// </summary>
    bool pageOpening = false;
    bool leftApp = false;

    private void FireIsOpen(SkinPlatform p)
    {
        if (isOpen != null)
        {
            isOpen(p);
        }
    }

    /// <summary>
    /// The share listener is added only if the skin is locked when the card is set up. An unlocked
    /// card never gets one.
    /// </summary>
    void ShareableSkinItemStart()
    {
        platform = skinData.skinPlatform;
        if (Opened)
        {
            hand1Image.gameObject.SetActive(true);
            hand2Image.gameObject.SetActive(true);
        }

        if (!Opened)
        {
            shareButton.onClick.AddListener(delegate
            {
                if (!pageOpening)
                {
                    if (platform == SkinPlatform.Facebook)
                    {
                        StartCoroutine(OpenFacebookPageRoutine());
                    }
                    else if (platform == SkinPlatform.Twitter)
                    {
                        StartCoroutine(OpenTwitterPageRoutine());
                    }
                    else if (platform == SkinPlatform.Youtube)
                    {
                        StartCoroutine(OpenYoutubePageRoutine());
                    }
                    else if (platform == SkinPlatform.Instagram)
                    {
                        StartCoroutine(OpenInstagramPageRoutine());
                    }
                }
            });
            selectedPanel.SetActive(false);
            selectedButton.SetActive(false);
            selectButton.gameObject.SetActive(false);
            // shareButtonImages is indexed by platform: 0 Facebook, 1 Twitter, 2 Instagram, 3
            // Youtube. It needs at least four entries in that order.
            switch (platform)
            {
                case SkinPlatform.Facebook:
                    shareButton.GetComponent<Image>().sprite = shareButtonImages[0];
                    break;
                case SkinPlatform.Twitter:
                    shareButton.GetComponent<Image>().sprite = shareButtonImages[1];
                    break;
                case SkinPlatform.Instagram:
                    shareButton.GetComponent<Image>().sprite = shareButtonImages[2];
                    break;
                case SkinPlatform.Youtube:
                    shareButton.GetComponent<Image>().sprite = shareButtonImages[3];
                    break;
            }

            shareButton.gameObject.SetActive(true);
            // A locked skin is drawn as a black silhouette under the lock image.
            itemImage.color = Color.black;
            lockImage.SetActive(true);
        }
        else
        {
            if (selected)
            {
                ShareableSkinSelectItem();
            }
            else
            {
                DeselectItem();
            }

            itemImage.color = Color.white;
            lockImage.SetActive(false);
        }
    }

    /// <summary>
    /// Adds hiding of the share and lock visuals to the shared SelectItem visuals.
    /// </summary>
    void ShareableSkinSelectItem()
    {
        SelectItem();

        shareButton.gameObject.SetActive(false);
        lockImage.SetActive(false);

    }


    /// <summary>
    /// Only pausing is recorded; resuming does not clear the flag, and each routine resets it
    /// itself.
    /// </summary>
    void ShareableItemOnApplicationPause(bool paused)
    {
        if (paused)
        {
            leftApp = true;
        }
    }

    /// <summary>
    /// Tries the app link first and waits 0.75 s of scaled time. If the app paused in that window,
    /// the external app is taken to have opened. If not, the web page link is opened instead. The
    /// skin unlocks either way, and then the congrats screen and the next platform button follow.
    /// </summary>
    IEnumerator OpenFacebookPageRoutine()
    {
        pageOpening = true;
        leftApp = false;

        AnalyticManager.SendEvent(AnalyticManager.SkinsFacebook);
        AnalyticManager.LogUI_ButtonEvent("SkinScreen", "Facebook", null);

        Application.OpenURL(Utils.FacebookAppURL);
        yield return new WaitForSeconds(0.75f);

        if (!leftApp)
        {
            Application.OpenURL(Utils.FacebookPageURL);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            leftApp = false;
        }

        OpenItem();
        FireIsOpen(SkinPlatform.Facebook);
        pageOpening = false;
        UIScreenController.Instance.OpenCongratsScreen();
        Utils.instance.NextPlatformButton();
        yield break;
    }
    /// <summary>
    /// Same flow as the Facebook routine, with the Twitter links and analytics events.
    /// </summary>
    IEnumerator OpenTwitterPageRoutine()
    {
        pageOpening = true;
        leftApp = false;

        AnalyticManager.SendEvent(AnalyticManager.SkinsTwitter);
        AnalyticManager.LogUI_ButtonEvent("SkinScreen", "Twitter", null);

        Application.OpenURL(Utils.TwitterAppURL);
        yield return new WaitForSeconds(0.75f);

        if (!leftApp)
        {
            Application.OpenURL(Utils.TwitterPageURL);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            leftApp = false;
        }

        OpenItem();
        FireIsOpen(SkinPlatform.Twitter);  //Twitter
        pageOpening = false;
        UIScreenController.Instance.OpenCongratsScreen();
        Utils.instance.NextPlatformButton();
        yield break;
    }
    /// <summary>
    /// Same flow, with the Youtube links and analytics events.
    /// </summary>
    IEnumerator OpenYoutubePageRoutine()
    {
        pageOpening = true;
        leftApp = false;

        AnalyticManager.SendEvent(AnalyticManager.SkinsYoutube);
        AnalyticManager.LogUI_ButtonEvent("SkinScreen", "Youtube", null);

        Application.OpenURL(Utils.YoutubeAppURL);
        yield return new WaitForSeconds(0.75f);

        if (!leftApp)
        {
            Application.OpenURL(Utils.YoutubePageURL);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            leftApp = false;
        }

        OpenItem();
        FireIsOpen(SkinPlatform.Youtube);
        pageOpening = false;
        UIScreenController.Instance.OpenCongratsScreen();
        Utils.instance.NextPlatformButton();
        yield break;
    }
    /// <summary>
    /// Same flow, with the Instagram links and analytics events.
    /// </summary>
    IEnumerator OpenInstagramPageRoutine()
    {
        pageOpening = true;
        leftApp = false;

        AnalyticManager.SendEvent(AnalyticManager.SkinsInstagram);
        AnalyticManager.LogUI_ButtonEvent("SkinScreen", "Instagram", null);

        Application.OpenURL(Utils.InstagramAppURL);
        yield return new WaitForSeconds(0.75f);

        if (!leftApp)
        {
            Application.OpenURL(Utils.InstagramPageURL);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            leftApp = false;
        }

        OpenItem();
        FireIsOpen(SkinPlatform.Instagram);
        pageOpening = false;
        UIScreenController.Instance.OpenCongratsScreen();
        Utils.instance.NextPlatformButton();
        yield break;
    }

    #endregion
    #region CONDITIONALSKIN
    [Space(20)]
    public GameObject Lock;
    [HideInInspector]
    public SkinCondition condition;

    public TextMeshProUGUI conditionText;
    public TextMeshProUGUI conditionRemaining;
    public GameObject conditionArea;

    /// <summary>
    /// Read-only access to the condition target copied from skinData.limit.
    /// </summary>
    public int Limit
    {
        get
        {
            return limit;
        }
    }
    public Button WatchAdButton;
    public RewardedSkinPopup RewardedSkinPopup;

    public bool isTry;
    public Button TryButton;
    public TrySkinPopup tryPopup;

    public GameObject onlyInMobile;
    public Button googlePlayButton;
    public Button appStoreButton;

    private int limit;

    /// <summary>
    /// One shared instance whose value is overwritten with the skin name just before each log call.
    /// </summary>
    private AnalyticExtra skinNameAnalytic = new AnalyticExtra("SkinName", string.Empty);

    /// <summary>
    /// Called from SetData, so condition and limit are set before OnEnable formats any text with
    /// them.
    /// </summary>
    void ConditionSkinItemAwake()
    {
        condition = skinData.skinCondition;
        limit = skinData.limit;

        if (condition == SkinCondition.WatchAd)
        {
            WatchAdButton.gameObject.SetActive(true);

            // The popup gets this card through ShowScreen before it is activated.
            WatchAdButton.onClick.AddListener(delegate
            {
                AnalyticManager.SendEvent(string.Format("UI_Button_SkinScreen_Watch_{0}", skinData.name));
                skinNameAnalytic.value = skinData.name;
                AnalyticManager.LogUI_ButtonEvent("SkinScreen", "Watch", skinNameAnalytic);

                RewardedSkinPopup.ShowScreen(this);
                RewardedSkinPopup.gameObject.SetActive(true);                    
            });
        }


        // Both branches pass the skin's current sprites, so the try popup opens whether or not a
        // rewarded ad is loaded.
        if (isTry)
        {            
                TryButton.onClick.AddListener(delegate
                {
                    AnalyticManager.SendEvent(string.Format("UI_Button_SkinScreen_Try"));
                    AnalyticManager.LogUI_ButtonEvent("SkinScreen", "Try", null);

                    AnalyticManager.SendEvent(string.Format("UI_Button_SkinScreen_Try_{0}", skinData.name));
                    skinNameAnalytic.value = skinData.name;
                    AnalyticManager.LogUI_ButtonEvent("SkinScreen", "Try", skinNameAnalytic);

                    tryPopup.gameObject.SetActive(true);
                    if (AdManager.Instance.IsRewardedAdLoaded())
                        tryPopup.ShowScreen(skinData.SkinSprites);

                    else
                    {
                        tryPopup.ShowScreen(skinData.SkinSprites);
                    }
                });          
        }
    }

    /// <summary>
    /// An unlocked condition skin drops its silhouette and shows its hands; a locked one shows the
    /// condition area, the lock and the black silhouette.
    /// </summary>
    void ConditionSkinItemStart()
    {
        if (Opened)
        {
            if (selected)
            {
                ConditionSkinSelectItem();
            }
            else
            {
                DeselectItem();
            }

            itemImage.color = Color.white;
            lockImage.SetActive(false);
            hand1Image.gameObject.SetActive(true);
            hand2Image.gameObject.SetActive(true);
        }
        else
        {
            conditionArea.SetActive(true);
            Lock.SetActive(true);

            itemImage.color = Color.black;
            lockImage.SetActive(true);
        }
    }

    void ConditionSkinItemEnable()
    {
        // The label template for this condition has its {0} replaced by limit.
        conditionText.text = string.Format(SkinCollection.Instance.conditionLabelTexts[condition], limit);

        if (Opened == false)
        {
            // Progress is shown as current/limit, for example 37/100 kills. Conditions without a
            // counter hide the progress text.
            switch (condition)
            {
                case SkinCondition.TotalKill:
                    conditionRemaining.text = string.Format("{0}/{1}", ScoreManager.TotalKillCount, limit);
                    break;
                case SkinCondition.DailyPlay:
                    conditionRemaining.text = string.Format("{0}/{1}", SkinStoreManager.ConsecutiveDailyPlay, limit);
                    break;
                case SkinCondition.TotalVictory:
                    conditionRemaining.text = string.Format("{0}/{1}", ScoreManager.TotalVictories, limit);
                    break;
               
                default:
                    conditionRemaining.gameObject.SetActive(false);
                    break;
            }
        }

        if (isTry)
        {
            // The try button appears only when online and still locked. The condition area moves
            // to y −50 to make room for it, or to y 90 when it is hidden.
            if (Application.internetReachability != NetworkReachability.NotReachable && Opened == false)
            {
                TryButton.gameObject.SetActive(true);
                conditionArea.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50);
            }
            else
            {
                TryButton.gameObject.SetActive(false);
                conditionArea.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 90);
            }
        }
    }

    /// <summary>
    /// Selecting also hides the condition area, the lock and the lock image, since an open skin no
    /// longer needs them.
    /// </summary>
    void ConditionSkinSelectItem()
    {
        SelectItem();

        conditionArea.SetActive(false);
        Lock.SetActive(false);

        lockImage.SetActive(false);
    }
    #endregion
}
