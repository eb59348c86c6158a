/*
 * Shows or hides its own GameObject while keeping the Showing flag in step, and passes a status
 * amount straight to the status image's fill without clamping.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropNotifier : MonoBehaviour
{
	public Image status;

	public Image icon;

	private bool showing;

	public bool Showing
	{
		get
		{
			return showing;
		}
		private set
		{
			showing = value;
		}
	}

	public void SetStatus(float amount)
	{
		status.fillAmount = amount;
	}

	public void Show()
	{
		Showing = true;
		base.gameObject.SetActive(value: true);
	}

	public void Hide()
	{
		Showing = false;
		base.gameObject.SetActive(value: false);
	}
}
