/*
 * Turns press and release on one button into static events: a status stream of Down, then Pressing
 * on every frame while held, then Up, plus a click when the release comes under 0.1 seconds after
 * the press. Because the events are static, listeners hear every PrimaryButton instance without
 * holding a reference.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PrimaryButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler
{
	public enum ButtonStatus
	{
		None,
		Down,
		Pressing,
		Up
	}

	public delegate void PrimaryButtonPressEvent(ButtonStatus status);

	public delegate void PrimaryButtonClickEvent();

	[SerializeField]
	private Image buttonImage;

	[SerializeField]
	private Sprite normalSprite;

	[SerializeField]
	private Sprite pressedSprite;

	[SerializeField]
	private Image iconImage;

	private float downTime;

	private bool isTouching;

	private ButtonStatus status;

	public Sprite sprite
	{
		get
		{
			return iconImage.sprite;
		}
		set
		{
			iconImage.sprite = value;
		}
	}

	private ButtonStatus Status
	{
		get
		{
			return status;
		}
		// Each assignment raises OnPrimaryButtonStatus even if the value is unchanged, which is
		// how Update reports Pressing once per frame.
		set
		{
			status = value;
			if (PrimaryButton.OnPrimaryButtonStatus != null)
			{
				PrimaryButton.OnPrimaryButtonStatus(value);
			}
		}
	}

	public static event PrimaryButtonPressEvent OnPrimaryButtonStatus;

	public static event PrimaryButtonClickEvent OnPrimaryButtonClick;

	private void OnEnable()
	{
		Status = ButtonStatus.None;
		isTouching = false;
		buttonImage.sprite = normalSprite;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		downTime = Time.time;
		isTouching = true;
		Status = ButtonStatus.Down;
		buttonImage.sprite = pressedSprite;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		isTouching = false;
		Status = ButtonStatus.Up;
		buttonImage.sprite = normalSprite;
		// Timed with Time.time: pressed at 2.00 and released at 2.05 gives 0.05, so a click
		// follows Up; released at 2.20 gives only Up.
		if (Time.time - downTime < 0.1f && PrimaryButton.OnPrimaryButtonClick != null)
		{
			PrimaryButton.OnPrimaryButtonClick();
		}
	}

	private void Update()
	{
		if (isTouching)
		{
			Status = ButtonStatus.Pressing;
		}
	}
}
