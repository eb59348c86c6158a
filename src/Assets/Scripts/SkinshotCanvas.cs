/*
 * Shows the sprites of the skin at a given list index, using the same hands sprite for both hand
 * images.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinshotCanvas : MonoBehaviour
{
    public Image skinImage;
    public Image skinHandLeft;
    public Image skinHandRigth;

    public void SetSkin(int skinIndex)
    {
        var skinSprite = SkinStoreManager.Instance.SkinStore.skins[skinIndex].SkinSprites;
        skinImage.sprite = skinSprite.skin;
        skinHandRigth.sprite = skinSprite.hands;
        skinHandLeft.sprite = skinSprite.hands;

    }
}
