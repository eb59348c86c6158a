/*
 * A context action button whose mode decides what a tap means and which overlay is drawn.
 * SetButtonMode first hides the current mode's overlay, then stores the new mode and shows its
 * overlay, filling sprites from the player character held by GameManager. A tap raises
 * OnSecondaryButtonPressed with the stored mode, and several modes raise it at once depending on
 * the player's weapon state. Press and release are reported separately through the static
 * onPressed action.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SecondaryButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler
{
	public delegate void SecondaryButtonEvent(SecondaryButtonMode mode);

	private SecondaryButtonMode mode;

	public Button button;

	public Image buttonImage;

	public GameObject switchContainer;

	public Image switchImage;

	public GameObject replaceSmallContainer;

	public Image replaceSmallWeapon;

	public Image replaceSmallNext;

	public GameObject collectWeapon;

	public Image collectImage;

	public GameObject boxImage;

	public Image WeaponDropBack;

	/// <summary>
	/// Gets true on pointer down and false on pointer up, whatever the mode and whether or not the
	/// tap counts as a click.
	/// </summary>
	public static Action<bool> onPressed;

	/// <summary>
	/// Setting this only stores the mode; overlays change only through SetButtonMode.
	/// </summary>
	public SecondaryButtonMode Mode
	{
		get
		{
			return mode;
		}
		set
		{
			mode = value;
		}
	}

	public static event SecondaryButtonEvent OnSecondaryButtonPressed;

	private void Awake()
	{
		button.onClick.AddListener(HandleButtonClick);
	}

	/// <summary>
	/// Sends the mode stored at call time, so a call right after SetButtonMode reports the new
	/// mode.
	/// </summary>
	private void HandleButtonClick()
	{
		if (SecondaryButton.OnSecondaryButtonPressed != null)
		{
			SecondaryButton.OnSecondaryButtonPressed(mode);
		}
	}

	/// <summary>
	/// The parameter shadows the field: this.mode is the old mode in the first switch and the new
	/// one from the assignment on.
	/// </summary>
	public void SetButtonMode(SecondaryButtonMode mode)
	{
		// Undoes the old mode's visuals: leaving None re-enables the button and its image, while
		// the other modes hide their overlays; Switch and CollectSecondRange share one container.
		switch (this.mode)
		{
		case SecondaryButtonMode.None:
			button.enabled = true;
			buttonImage.enabled = true;
			break;
		case SecondaryButtonMode.Switch:
			switchContainer.SetActive(value: false);
			break;
		case SecondaryButtonMode.ReplaceMelee:
		case SecondaryButtonMode.ReplaceRange:
			replaceSmallContainer.SetActive(value: false);
			break;
		case SecondaryButtonMode.CollectMelee:
		case SecondaryButtonMode.CollectRange:
			collectWeapon.SetActive(value: false);
			break;
		case SecondaryButtonMode.CollectBox:
			boxImage.SetActive(value: false);
			break;
		case SecondaryButtonMode.CollectSecondRange:
			switchContainer.SetActive(value: false);
			break;
		}
		this.mode = mode;
		switch (mode)
		{
		// None turns off the Button component and its image, so the control neither responds nor
		// draws until a later mode turns them back on.
		case SecondaryButtonMode.None:
			button.enabled = false;
			buttonImage.enabled = false;
			break;
		case SecondaryButtonMode.Switch:
			switchContainer.gameObject.SetActive(value: true);
			// Shows the weapon a switch would bring up: the range weapon while holding melee,
			// otherwise the inventory item if there is one, else the melee weapon.
			if (GameManager.Instance.playerCharacter.Mode == WeaponMode.Melee)
			{
				switchImage.sprite = GameManager.Instance.playerCharacter.rangeWeapon.Weapon.Data.uiSprite;
			}
			else if (GameManager.Instance.playerCharacter.Inventory == null)
			{
				switchImage.sprite = GameManager.Instance.playerCharacter.meleeWeapon.Data.uiSprite;
			}
			else
			{
				switchImage.sprite = GameManager.Instance.playerCharacter.Inventory.uiSprite;
			}
			break;
		case SecondaryButtonMode.CollectMelee:
			collectWeapon.SetActive(value: true);
			collectImage.sprite = GameManager.Instance.playerCharacter.Collectible.GetComponent<IdleMeleeWeapon>().Data.uiSprite;
			break;
		case SecondaryButtonMode.CollectRange:
			collectWeapon.SetActive(value: true);
			collectImage.sprite = GameManager.Instance.playerCharacter.Collectible.GetComponent<IdleRangeWeapon>().Data.uiSprite;
			// In any mode other than Range the pickup is raised at once, so no tap is needed.
			if (GameManager.Instance.playerCharacter.Mode != WeaponMode.Range)
			{
				HandleButtonClick();
			}
			break;
		case SecondaryButtonMode.CollectBox:
			boxImage.SetActive(value: true);
			break;
		case SecondaryButtonMode.ReplaceMelee:
			replaceSmallContainer.gameObject.SetActive(value: true);
			replaceSmallNext.sprite = GameManager.Instance.playerCharacter.Collectible.GetComponent<IdleMeleeWeapon>().Data.uiSprite;
			replaceSmallWeapon.sprite = GameManager.Instance.playerCharacter.meleeWeapon.Data.uiSprite;
			// Same rule as CollectRange: unless the player is in Range mode, the replacement is
			// raised without a tap.
			if (GameManager.Instance.playerCharacter.Mode != WeaponMode.Range)
			{
				HandleButtonClick();
			}
			break;
		case SecondaryButtonMode.ReplaceRange:
			replaceSmallContainer.gameObject.SetActive(value: true);
			replaceSmallNext.sprite = GameManager.Instance.playerCharacter.Collectible.GetComponent<IdleRangeWeapon>().Data.uiSprite;
			replaceSmallWeapon.sprite = GameManager.Instance.playerCharacter.rangeWeapon.Weapon.Data.uiSprite;
			// Auto-swaps only while holding melee and when the current range weapon's ammo is
			// exactly 0; otherwise the player must tap.
			if (GameManager.Instance.playerCharacter.Mode == WeaponMode.Melee && GameManager.Instance.playerCharacter.rangeWeapon != null && GameManager.Instance.playerCharacter.rangeWeapon.Weapon.Data.ammo == 0)
			{
				HandleButtonClick();
			}
			break;
		case SecondaryButtonMode.CollectSecondRange:
			switchContainer.gameObject.SetActive(value: true);
			// The sprite changes only in these two cases; in any other state switchImage keeps
			// whatever sprite it last had.
			if (GameManager.Instance.playerCharacter.Mode == WeaponMode.Melee && GameManager.Instance.playerCharacter.rangeWeapon != null)
			{
				switchImage.sprite = GameManager.Instance.playerCharacter.rangeWeapon.Weapon.Data.uiSprite;
			}
			else if (GameManager.Instance.playerCharacter.Mode == WeaponMode.Range && GameManager.Instance.playerCharacter.rangeWeapon != null && GameManager.Instance.playerCharacter.Inventory == null)
			{
				switchImage.sprite = GameManager.Instance.playerCharacter.meleeWeapon.Data.uiSprite;
			}
			// Whenever a range weapon exists, one of these three branches raises the event: melee
			// mode, range mode without inventory, or any mode with inventory. With no range weapon
			// it is never raised here.
			if (GameManager.Instance.playerCharacter.Mode == WeaponMode.Melee && GameManager.Instance.playerCharacter.rangeWeapon != null)
			{
				HandleButtonClick();
			}
			else if (GameManager.Instance.playerCharacter.Mode == WeaponMode.Range && GameManager.Instance.playerCharacter.rangeWeapon != null && GameManager.Instance.playerCharacter.Inventory == null)
			{
				HandleButtonClick();
			}
			else if (GameManager.Instance.playerCharacter.rangeWeapon != null && GameManager.Instance.playerCharacter.Inventory != null)
			{
				HandleButtonClick();
			}
			break;
		}
	}

	/// <summary>
	/// Raises the event after SetButtonMode even when the mode's own logic already raised it, so
	/// listeners can receive the same mode twice in one call.
	/// </summary>
	public void HandleForChangeWeapon(SecondaryButtonMode mode)
	{
		SetButtonMode(mode);
		HandleButtonClick();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (onPressed != null)
		{
			onPressed(obj: true);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (onPressed != null)
		{
			onPressed(obj: false);
		}
	}
}
