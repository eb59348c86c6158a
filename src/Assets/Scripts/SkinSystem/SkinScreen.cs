/*
 * Runs the skin selection screen. On showing, it refreshes each SkinItem, subscribes to the static
 * SkinItem.OnSkinItemSelected event and marks itself open in SkinStoreManager's screen table; on
 * hiding, it undoes both. Selecting an opened skin moves the highlight from the item of the
 * previously selected index to the new one and stores the new index in SkinStoreManager. The back
 * button returns to the menu screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinScreen : UIScreen
{
    public SkinItem[] skinItems;
    public Button backButton;

    private void Awake()
    {
        backButton.onClick.AddListener(delegate
        {
            UIScreenController.Instance.OpenMenuScreen();
        });
    }

    protected override void ShowScreen()
    {
        base.ShowScreen();

        // the items read their skin data in their own OnEnable, which runs after this one
        for (int i = 0; i < skinItems.Length; i++)
        {
            skinItems[i].Initialize();
        }

        // Paired with the removal in HideScreen, so the static event holds no handler for this
        // screen while it is hidden.
        SkinItem.OnSkinItemSelected += SkinItem_OnSkinItemSelected;
        SkinStoreManager.Instance.UIScreensEnableCheck[SkinStoreManager.UIScreens.SkinScreen] = true;
    }

    protected override void HideScreen()
    {
        base.HideScreen();
        SkinItem.OnSkinItemSelected -= SkinItem_OnSkinItemSelected;
        SkinStoreManager.Instance.UIScreensEnableCheck[SkinStoreManager.UIScreens.SkinScreen] = false;
    }

    void SkinItem_OnSkinItemSelected(int skinIndex)
    {
        // Taps on locked skins change nothing; the selected index stays as it was.
        if (!SkinStoreManager.Instance.SkinStore.skins[skinIndex].Opened)
        {
            return;
        }

        // GetItem returns null when no item shows that index, so the missing highlight change is
        // skipped instead of throwing.
        SkinItem oldItem = GetItem(SkinStoreManager.Instance.SelectedSkinIndex);
        if (oldItem != null)
        {
            oldItem.DeselectItem();
        }

        SkinStoreManager.Instance.SelectedSkinIndex = skinIndex;

        SkinItem newItem = GetItem(skinIndex);
        if (newItem != null)
        {
            newItem.SelectItem();
        }
    }

    /// <summary>
    /// Linear search; the first item whose skinIndex matches is returned.
    /// </summary>
    SkinItem GetItem(int skinIndex)
    {
        for (int i = 0; i < skinItems.Length; i++)
        {
            if (skinItems[i].skinIndex == skinIndex)
            {
                return skinItems[i];
            }
        }
        return null;
    }
}
