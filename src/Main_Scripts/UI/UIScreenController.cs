/*
 * Singleton that keeps one screen object active at a time by routing every switch through
 * ChangeCanvas, which also records the current and previous screen types. On Start it opens the
 * menu if any play time is recorded, otherwise the first screen. OpenMenuScreen can divert to the
 * screenshot or congrats screen. Activating a UIScreen-based object such as TutorialScreen runs
 * its ShowScreen.
 */
using UnityEngine;


public class UIScreenController : MonoBehaviour
{

    #region Private Variables
    private static UIScreenController instance = null;
    UIScreenType previousScreenType;
    UIScreenType currentScreenType;
    GameObject openedScreen;
    #endregion

    #region Public Variables
    public FirstScreen firstScreen;
    public MenuScreen menuScreen;
    public LoadingScreen loadingScreen;
    public GameScreen gameScreen;
    public EndGameScreen resultScreen;
    public ShareScreenshotScreen screenshotScreen;
    public TutorialScreen tutorialScreen;
    public SkinScreen skinsScreen;
    public CongratsScreen congratsScreen;
    public GameObject connectionLostScreen;
    #endregion

    #region Public Properties
    public static UIScreenController Instance { get { return instance; } }
    public UIScreenType PreviousScreenType { get { return previousScreenType; } }
    public UIScreenType CurrentScreenType { get { return currentScreenType; } }
    #endregion

    #region MonoBehaviour Functions

    void Awake()
    {
        // The first instance wins. A later duplicate destroys its whole GameObject and leaves
        // Instance unchanged.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    void Start()
    {
        if (ScoreManager.TotalPlayTime > 0 )
        {
            OpenMenuScreen();
        }
        else
        {
            OpenFirstScreen();
        }
        
    }

    #endregion

    #region Public Functions
    /// <summary>
    /// The previous type is overwritten even when the same type is opened again. If the same object
    /// is passed, it is deactivated and then reactivated, which fires its OnDisable and OnEnable
    /// once more. A null screenObject hides the current screen and leaves none open.
    /// </summary>
    public void ChangeCanvas(UIScreenType type, GameObject screenObject)
    {
        previousScreenType = currentScreenType;
        currentScreenType = type;
        if (openedScreen != null)
        {
            openedScreen.SetActive(false);
        }
        if (screenObject != null)
        {
            screenObject.SetActive(true);
        }
        openedScreen = screenObject;
    }

    public void OpenMenuScreen()
    {
        // This runs before IndexList is read, so the congrats check sees the list as it stands
        // after this call.
        SkinCollection.Instance.CheckItems();

        // Priority is screenshot first, then congrats, then the menu. In the first two cases the
        // recorded type is Screenshot or Congrats, not Menu.
        if (GameManager.Instance.screenshotTaken)
        {
            OpenScreenshotScreen();
        }
        else if (SkinCollection.Instance.IndexList.Count > 0)
        {
            OpenCongratsScreen();
        }
        else
        {
            ChangeCanvas(UIScreenType.Menu, menuScreen.gameObject);
        }


    }
    public void OpenFirstScreen()
    {
        ChangeCanvas(UIScreenType.First, firstScreen.gameObject);
    }

    public void OpenGameScreen()
    {
        ChangeCanvas(UIScreenType.Game, gameScreen.gameObject);
    }

    public void OpenLoadingScreen()
    {
        ChangeCanvas(UIScreenType.Loading, loadingScreen.gameObject);
    }

    public void OpenResultScreen()
    {
        ChangeCanvas(UIScreenType.Result, resultScreen.gameObject);
    }

    public void OpenScreenshotScreen()
    {
        ChangeCanvas(UIScreenType.Screenshot, screenshotScreen.gameObject);
    }

    public void OpenTutorialScreen()
    {
        ChangeCanvas(UIScreenType.Tutorial, tutorialScreen.gameObject);
    }

    public void OpenSkinsScreen()
    {
        ChangeCanvas(UIScreenType.Skins, skinsScreen.gameObject);
    }

    public void OpenCongratsScreen()
    {
        ChangeCanvas(UIScreenType.Congrats, congratsScreen.gameObject);
    }

    #endregion
}
