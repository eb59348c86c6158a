// Stand-in for Unity's Social API: the platform's sign-in and leaderboard service is not rebuilt;
// showing the leaderboard prints and is counted.
using System;

namespace UnityEngine
{
    public static class Social
    {
        // Stand-in hook (not Unity API): how many times the leaderboard UI was asked for.
        public static int LeaderboardShown;

        public static void ShowLeaderboardUI()
        {
            LeaderboardShown++;
            Console.WriteLine("Social: ShowLeaderboardUI");
        }
    }
}
