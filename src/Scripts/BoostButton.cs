/*
 * Tracks whether the pointer is over the boost button, swapping the button sprite to match, and
 * sets a separate bar image's fill from a clamped value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoostButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IEventSystemHandler
{
	private bool isTouching;

	[SerializeField]
	private Image buttonImage;

	[SerializeField]
	private Sprite normalSprite;

	[SerializeField]
	private Sprite pressedSprite;

	[SerializeField]
	private Image barImage;

	public bool IsTouching
	{
		get
		{
			return isTouching;
		}
		// Each assignment also swaps the sprite, so the flag and the picture stay in step;
		// OnEnable and OnDisable reset it so the button never reappears showing the pressed
		// sprite.
		private set
		{
			isTouching = value;
			if (value)
			{
				buttonImage.sprite = pressedSprite;
			}
			else
			{
				buttonImage.sprite = normalSprite;
			}
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		IsTouching = false;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		IsTouching = true;
	}

	private void OnEnable()
	{
		IsTouching = false;
	}

	private void OnDisable()
	{
		IsTouching = false;
	}

	/// <summary>
	/// Clamping keeps the fill in 0 to 1, so 1.5 fills the bar and -0.2 empties it.
	/// </summary>
	public void SetFill(float val)
	{
		barImage.fillAmount = Mathf.Clamp01(val);
	}
}
