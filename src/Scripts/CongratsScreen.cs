/*
 * Shows newly unlocked skins one at a time from the front of SkinCollection's IndexList, removing
 * each one as it is shown. Opening the screen shows the first skin, and each close press shows the
 * next. When the list is empty, it returns to the skins screen if that came before, otherwise to
 * the menu. The Instagram button shares a screenshot of the current skin and captures a new one
 * only when the cached texture belongs to another skin.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CongratsScreen : UIScreen
{
	public GameObject panel;

	public Image skinHead;

	public Image skinHandLeft;

	public Image skinHandRight;

	public Button closeButton;

	public Button instagramButton;

	private string nameOfSkin;

	private SkinSprites currentSkinSprites;

	private int currentIndex;

	private int shotenIndex;

	public Sprite twitterSprite;

	public void Awake()
	{
		closeButton.onClick.AddListener(ChangeStatus);
		instagramButton.onClick.AddListener(ShareOnInstagram);
	}

	protected override void ShowScreen()
	{
		base.ShowScreen();
		currentIndex = -1;
		ChangeStatus();
		// nameOfSkin here is the skin that ChangeStatus just displayed.
		AnalyticManager.SendEvent($"UI_Popup_UnlockedSkin_{nameOfSkin}");
		AnalyticManager.LogUI_PopupEvent("UnlockedSkin", nameOfSkin);
	}

	public void ChangeStatus()
	{
		if (SkinCollection.Instance.IndexList.Count > 0)
		{
			currentIndex = SkinCollection.Instance.IndexList[0];
			currentSkinSprites = SkinStoreManager.Instance.SkinStore.skins[currentIndex].SkinSprites;
			skinHead.sprite = currentSkinSprites.skin;
			skinHandLeft.sprite = currentSkinSprites.hands;
			skinHandRight.sprite = currentSkinSprites.hands;
			nameOfSkin = currentSkinSprites.skinName;
			SkinCollection.Instance.IndexList.RemoveAt(0);
		}
		else if (UIScreenController.Instance.PreviousScreenType == UIScreenType.Skins)
		{
			UIScreenController.Instance.OpenSkinsScreen();
		}
		else
		{
			UIScreenController.Instance.OpenMenuScreen();
		}
	}

	public void ShareOnInstagram()
	{
		// The button stays disabled until the share finishes so repeated presses do not start
		// overlapping captures. Both paths enable it again, including when capture yields no
		// texture.
		instagramButton.enabled = false;
		Texture2D skinShotTexture = CaptureScreenshot.instance.SkinShotTexture;
		// A cached shot is reused only if its texture name matches the current skin name.
		if (skinShotTexture == null || !skinShotTexture.name.Equals(currentSkinSprites.skinName))
		{
			CaptureScreenshot.instance.TakeSkinShoot(currentIndex, delegate
			{
				if (CaptureScreenshot.instance.SkinShotTexture != null)
				{
					UM_ShareUtility.InstagramShare("Hey! Check out #galnelio. I've got a new skin! " + Utils.StorePageURL, CaptureScreenshot.instance.SkinShotTexture);
					AnalyticManager.SendEvent($"UI_Button_UnlockedSkinPopup_Instagram_{nameOfSkin}");
					AnalyticManager.LogUI_ButtonEvent("UnlockedSkinPopup", "Instagram", new AnalyticExtra("SkinName", nameOfSkin));
				}
				instagramButton.enabled = true;
			});
		}
		else
		{
			UM_ShareUtility.InstagramShare("Hey! Check out #galnelio. I've got a new skin! " + Utils.StorePageURL, skinShotTexture);
			instagramButton.enabled = true;
			AnalyticManager.SendEvent($"UI_Button_UnlockedSkinPopup_Instagram_{nameOfSkin}");
			AnalyticManager.LogUI_ButtonEvent("UnlockedSkinPopup", "Instagram", new AnalyticExtra("SkinName", nameOfSkin));
		}
	}
}
