/*
 * Checks which screen a launch opens: the first screen on a fresh start, the menu once play time
 * was saved.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstRunOpensTheFirstScreenAndAPlayedRoundOpensTheMenu()
    {
        using (var game = new TestGame())
        {
            Assert.Equal(UIScreenType.First, game.Screen);
            ScoreManager.TotalPlayTime = 12f;
        }
        using (var game = new TestGame(keepPrefs: true))
        {
            Assert.Equal(UIScreenType.Menu, game.Screen);
            Assert.Contains("screen: Menu", game.Output);
        }
    }
}
