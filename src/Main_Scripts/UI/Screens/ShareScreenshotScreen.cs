/*
 * Shows the screenshot-with-scoreboard texture from CaptureScreenshot and shares that same
 * texture, with a store link, through the share utility. Closing clears GameManager's
 * screenshotTaken flag before returning to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareScreenshotScreen : UIScreen
{
    public RawImage screenshotImage;
    public Button shareButton;
    public Button closeButton;

    private void Awake()
    {
        shareButton.onClick.AddListener(ShareScreenshot);
        closeButton.onClick.AddListener(Close);
    }

    protected override void ShowScreen()
    {
        base.ShowScreen();
        // The texture is read again each time the screen opens, so a newer capture appears on the
        // next visit.
        screenshotImage.texture = CaptureScreenshot.instance.ScreenshotWithScoreboardTexture;
    }

    public void ShareScreenshot()
    {
        AnalyticManager.SendEvent("UI_Button_ScreenshotScreen_Share");
        AnalyticManager.LogUI_ButtonEvent("ScreenshotScreen", "Share", null);
        UM_ShareUtility.ShareMedia("Share...", "Best battle royale game on the market! Join #galnelio " + Utils.StorePageURL, CaptureScreenshot.instance.ScreenshotWithScoreboardTexture);
    }

    public void Close()
    {
        GameManager.Instance.screenshotTaken = false;
        UIScreenController.Instance.OpenMenuScreen();
    }
}
