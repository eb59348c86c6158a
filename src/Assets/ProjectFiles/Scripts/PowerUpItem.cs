/*
 * Tracks one badge per power-up type. Increasing the count shows the badge, and resetting it
 * zeroes the count and hides the badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpItem : MonoBehaviour {

    [SerializeField]
    private PowerUpType powerUpType;

    public PowerUpType PowerUpType
    {
        get { return powerUpType; }
    }

    public Text countText;

    private int count = 0;
    public int Count {
        get { return count; }
        private set
        {
            count = value;
            // The number is shown only from 2 up, so a single power-up shows a bare icon.
            if (count > 1)
            {
                countText.text = count.ToString();
            }
            else
            {
                countText.text = string.Empty;
            }
        }
    }

    public void IncreaseCount()
    {
        Count++;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void ResetItem()
    {
        Count = 0;
        gameObject.SetActive(false);
    }
}
