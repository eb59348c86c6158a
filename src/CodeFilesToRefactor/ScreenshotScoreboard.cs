/*
 * Scene-wide instance that fills the screenshot scoreboard with the round's rank, kill count and
 * survival time. The first copy awakened becomes Instance, and any later copy destroys its own
 * GameObject.
 */
using TMPro;
using UnityEngine;

public class ScreenshotScoreboard : MonoBehaviour
{
    private static ScreenshotScoreboard instance;

    public TextMeshProUGUI rankText;
    public TextMeshProUGUI killText;
    public TextMeshProUGUI surviveTimeText;

    public static ScreenshotScoreboard Instance
    {
        get { return instance; }
    }

    // runs when CaptureScreenshot first activates the screenshot canvas
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void SetScreenshot(int rank, int kill, int surviveTime)
    {
        // Rank 3 shows as "#3"; the kill and time counts are plain integers with no unit added.
        rankText.text = $"#{rank}";
        killText.text = kill.ToString();
        surviveTimeText.text = surviveTime.ToString();
    }
}
