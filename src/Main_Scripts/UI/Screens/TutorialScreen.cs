/*
 * Runs a paged tutorial whose pages are the children of the mobile container, showing one at a
 * time. The static from value sets the action button: 0 shows Close and returns to the menu, and
 * any other value shows Play and starts a ClosingBorder game. Showing the screen resets it to the
 * first page and records TutorialShowed in PlayerPrefs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreen : UIScreen {


    public static bool TutorialShowed
    {
        get { return PlayerPrefs.GetInt("TutorialShowed", 0) > 0; }
        private set { PlayerPrefs.SetInt("TutorialShowed", value == true ? 1 : 0); }
    }

    /// <summary>
    /// Pages are filled in child order, so sibling order in the hierarchy sets the page order.
    /// </summary>
    private GameObject[] pages;
    private int currentPageIndex;

    public Transform webglPageContainer;
    public TextMeshProUGUI actionWebGLButtonText;
    public Transform mobilePageContainer;
    public TextMeshProUGUI actionMobileButtonText;

    /// <summary>
    /// This is set from outside before the screen opens, and both ShowScreen and
    /// Handle_ActionButton read it.
    /// </summary>
    public static int from=0;
    
    void Awake () {

	    Transform container = mobilePageContainer;
	    container.gameObject.SetActive(true);
        pages = new GameObject[container.childCount];
        int i = 0;
        foreach (Transform t in container)
	    {
	        pages[i] = t.gameObject;
            i++;
	    }
	    // currentPageIndex is still 0 here, so this only activates the first page.
	    OpenPage(0);

    }


    public void OpenNextPage()
    {
        OpenPage(currentPageIndex + 1);
    }

    public void OpenPrevPage()
    {
        OpenPage(currentPageIndex -1);
    }

    /// <summary>
    /// index is used directly as an array index, so it must lie between 0 and pages.Length - 1. The
    /// old page is hidden before the new one is shown.
    /// </summary>
    private void OpenPage(int index)
    {
        pages[currentPageIndex].SetActive(false);
        pages[index].SetActive(true);
        currentPageIndex = index;
    }


    protected override void ShowScreen()
    {
        OpenPage(0);
       
        if (from == 0)
        {
            actionMobileButtonText.text = "Close";

        }
        else
        {
            actionMobileButtonText.text = "Play";
        }

        if (!TutorialShowed)
        {
            TutorialShowed = true;
        }
    }

    public void Handle_ActionButton()
    {

        if (from == 0)
        {
            UIScreenController.Instance.OpenMenuScreen();
        }
        else
        {
            GameManager.Instance.StartGame(GameMode.ClosingBorder,false);
        }
    }

}
