/*
 * Singleton that holds the held-weapon image and a secondary inventory slot. Setting
 * SecondaryEnable shows or hides the inventory container right away. Awake assigns the instance
 * unconditionally, so the last instance to wake is the one used.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebGlInventory : MonoBehaviour
{

    private static WebGlInventory _instance = null;
    public static WebGlInventory Instance { get { return _instance; } }

    private bool secondaryEnable;
    public bool SecondaryEnable
    {
        get { return secondaryEnable; }
        set
        {
            secondaryEnable = value;
            InventoryContainer.SetActive(secondaryEnable);
        }
    }
    public Image HandedWep;
    public GameObject InventoryContainer;
    public Image InventoryWep;

    void Awake()
    {
        _instance = this;
    }

    public void SetPrimary(Sprite _image)
    {
        HandedWep.sprite = _image;
    }

    public void SetSecondary(Sprite _image)
    {
        InventoryWep.sprite = _image;
    }
}
