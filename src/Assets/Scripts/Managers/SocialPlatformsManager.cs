/*
 * Keeps one instance, destroying later duplicates' game objects, and opens the leaderboard UI
 * through Unity's Social API.
 */
using UnityEngine;

public class SocialPlatformsManager : MonoBehaviour
{
    public static SocialPlatformsManager instance;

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

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}
