/*
 * Checks the menu, the tutorial and the name field across launches, and the start with a rewarded
 * ad. Tests that span two launches dispose one game and start another with keepPrefs, so what the
 * first saved reaches the second. AtMenu seeds those prefs itself so that a single launch opens
 * the menu.
 */
using System;
using FyberPlugin;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>A launch that opens the menu: a round was played before (and the tutorial shown, unless said).</summary>
    internal static TestGame AtMenu(Action<GameObject> configure = null, bool tutorialShown = true)
    {
        PlayerPrefs.UseStore(null);
        // With a saved play time the launch opens the menu; TutorialShowed is set unless the test
        // needs Play to show the tutorial again.
        ScoreManager.TotalPlayTime = 30f;
        if (tutorialShown)
            PlayerPrefs.SetInt("TutorialShowed", 1);
        var game = new TestGame(configure, keepPrefs: true);
        Assert.Equal(UIScreenType.Menu, game.Screen);
        return game;
    }

    private static bool Page(TestGame game, int number)
    {
        // Pages are 1-based: page n is child n - 1 of the mobile page container, and it counts as
        // shown when its object is active.
        return game.Find<TutorialScreen>().mobilePageContainer.GetChild(number - 1).gameObject.activeSelf;
    }

    [Fact]
    public void TutorialPagesAndItsActionPlaysFromTheFirstScreenAndClosesFromTheMenu()
    {
        using (var game = new TestGame())
        {
            game.Run("tap playButton");
            Assert.Equal(UIScreenType.Tutorial, game.Screen);
            Assert.Equal("Play", game.Find<TutorialScreen>().actionMobileButtonText.text);
            Assert.True(Page(game, 1));
            // Prev on the first page, then three Nexts, must land on page 3.
            game.Run("tap PrevButton", "tap NextButton", "tap NextButton", "tap NextButton");
            Assert.True(Page(game, 3));
            Assert.False(Page(game, 1));
            game.Run("tap PrevButton");
            Assert.True(Page(game, 2));
            game.Run("tap ActionButton", "wait 0.5");
            Assert.Equal(UIScreenType.Game, game.Screen);
            Assert.Contains("screen: Loading", game.Output);
            // Setting play time before the game is disposed makes the next launch, keeping prefs,
            // open the menu.
            ScoreManager.TotalPlayTime = 30f; // as if the round had been played to its end
        }
        using (var game = new TestGame(keepPrefs: true))
        {
            Assert.Equal(UIScreenType.Menu, game.Screen);
            game.Run("tap TutorialBigButton");
            Assert.Equal(UIScreenType.Tutorial, game.Screen);
            // Opened from the menu, the tutorial's action reads Close and returns to the menu
            // instead of starting a round.
            Assert.Equal("Close", game.Find<TutorialScreen>().actionMobileButtonText.text);
            Assert.True(Page(game, 1));
            game.Run("tap ActionButton");
            Assert.Equal(UIScreenType.Menu, game.Screen);
        }
    }

    [Fact]
    public void PlayerNameTypedInTheMenuIsKeptAndShownOverThePlayerNextRound()
    {
        using (var game = AtMenu())
            game.Run("type nameField Zorro");
        using (var game = new TestGame(keepPrefs: true))
        {
            // The name typed in the first launch is back in the field, and over the player once
            // the next round starts.
            Assert.Equal("Zorro", game.Find<MenuScreen>().nameField.text);
            game.StartRound();
            Assert.Equal("Zorro", game.Player.nameText.text);
        }
    }

    [Fact]
    public void MenuPlayShowsTheTutorialFirstUntilItWasShownThenStartsARound()
    {
        using (var game = AtMenu(tutorialShown: false))
        {
            game.Run("tap playButton");
            Assert.Equal(UIScreenType.Tutorial, game.Screen);
            Assert.Equal("Play", game.Find<TutorialScreen>().actionMobileButtonText.text);
        }
        using (var game = new TestGame(keepPrefs: true))
        {
            // The first launch showed the tutorial, so this launch's Play goes straight into a
            // round.
            game.Run("tap playButton", "wait 0.5");
            Assert.Equal(UIScreenType.Game, game.Screen);
        }
    }

    [Fact]
    public void StartStrongerIsOfferedWithALoadedRewardedAdAndOnceItFinishesGivesARangeWeapon()
    {
        using (var game = AtMenu(root => TestGame.Find<Values>(root).OutsideDamage = 100))
        {
            FyberStandIn.Fill(AdFormat.REWARDED_VIDEO);
            var menu = game.Find<MenuScreen>();
            // Even with a rewarded video filled, the stronger-start button stays hidden at this
            // launch; it is expected only after a round has been played.
            Assert.False(menu.PlayButtonMultiple.activeSelf);
            game.StartRound();
            Assert.Equal(WeaponMode.Melee, game.Player.Mode);

            // The ad is requested a second into the round; then the player dies outside the border.
            game.Run("wait 2");
            // Far outside the border with OutsideDamage 100, the player dies within the 4 s
            // waited, and Close then leaves the result for the menu.
            TestGame.Place(game.Player, new Vector2(0f, 500f));
            game.Run("wait 4", "tap Close");
            Assert.Equal(UIScreenType.Menu, game.Screen);
            Assert.True(menu.PlayButtonMultiple.activeSelf);

            // Finishing the video grants the stronger start: the next round begins with a range
            // weapon instead of melee.
            FyberStandIn.RewardedVideoEnds("CLOSE_FINISHED");
            game.Run("tap playStrongerButton", "wait 0.5");
            Assert.Equal(UIScreenType.Game, game.Screen);
            Assert.Equal(WeaponMode.Range, game.Player.Mode);
        }
    }
}
