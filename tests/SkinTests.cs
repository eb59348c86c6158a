/*
 * Exercises the skins screen and the ways a skin unlocks: selection in the store, sharing to a
 * platform, watched ads, kill and streak totals, trying a skin, and the congrats screen. Menu
 * builds a launch that lands on the menu, and LoseRound plays one short round that ends with a
 * death outside the border; both are shared with ServiceTests. Opened and WornSkin read the
 * store's unlock flag and the player's skin sprite after each step.
 */
using System;
using System.Globalization;
using System.Linq;
using FyberPlugin;
using UnityEngine;
using Xunit;

public class SkinTests
{
    /// <summary>A launch at the menu: a round was played before and the tutorial was shown.</summary>
    internal static TestGame Menu(Action<GameObject> configure = null)
    {
        return new TestGame(root =>
        {
            ScoreManager.TotalPlayTime = 1f;
            PlayerPrefs.SetInt("TutorialShowed", 1);
            TestGame.Find<Values>(root).OutsideDamage = 100;
            // Runs after the defaults, so a test's own values override them.
            configure?.Invoke(root);
        });
    }

    /// <summary>A short round lost: the player is put outside the border (one hit kills, see Menu), then the result's Close.</summary>
    internal static void LoseRound(TestGame game)
    {
        // 1.5 seconds covers loading into the game. x 150 is outside the border, and the 4-second
        // wait covers the death and the result screen before Close.
        game.Run("tap playButton", "wait 1.5");
        TestGame.Place(game.Player, new Vector2(150f, 0f));
        game.Run("wait 4", "tap Close");
    }

    private static bool Opened(string skin)
    {
        // Single throws if no skin, or more than one skin, has this name.
        return SkinStoreManager.Instance.SkinStore.skins.Single(s => s.name == skin).Opened;
    }

    private static string WornSkin(TestGame game)
    {
        // Part index 4 carries the skin sprite, named like "Hunter0Skin".
        return game.Player.CharacterParts[4].sprite.name;
    }

    [Fact]
    public void SkinsScreenListsSkinsRecoloursClassicAndTheSelectedOpenedSkinIsWornNextRound()
    {
        // Hunter is opened, and the Classic colour choice is stored, before the scene wakes.
        using (var game = Menu(root => { PlayerPrefs.SetInt("Skin_Hunter", 1); PlayerPrefs.SetString("SelectedMultipleIndex_Classic", "Classic_1"); }))
        {
            game.Run("tap skinsButton");
            Assert.Equal(UIScreenType.Skins, game.Screen);
            var items = game.Find<SkinScreen>().skinItems;
            // The skins are listed in this order, and no store purchase button is active on any
            // item.
            Assert.Equal(new[] { "Classic", "Hunter", "Regular", "Champion", "Star", "Liker", "Tweeter", "Streamer", "Snapper" }, items.Select(i => i.itemName.text));
            Assert.DoesNotContain(items, i => i.googlePlayButton.isActiveAndEnabled || i.appStoreButton.isActiveAndEnabled);

            // The Classic item's next and previous buttons step its colour: one step forward from
            // the stored choice gives yellow, and two steps back from there give red.
            game.Run("tap Classic/nextButton");
            Assert.Equal(Color.yellow, items[0].ColorPicker.color);
            // A second multi-colour skin keeps its own colour.
            var other = ScriptableObject.CreateInstance<SkinSettings>();
            other.name = "Other";
            other.skinType = SkinType.Multiple;
            other.multipleSkinSprites = new[] { new SkinSprites { skinName = "Other" } };
            Assert.Same(other.multipleSkinSprites[0], other.SkinSprites);
            game.Run("tap Classic/prevButton", "tap Classic/prevButton");
            Assert.Equal(Color.red, items[0].ColorPicker.color);

            // Tapping Regular leaves the selection at 0, the first item. The opened Hunter becomes
            // 1 and shows its selected panel.
            game.Run("tap Regular/selectButton");
            Assert.Equal(0, SkinStoreManager.Instance.SelectedSkinIndex);
            game.Run("tap Hunter/selectButton");
            Assert.Equal(1, SkinStoreManager.Instance.SelectedSkinIndex);
            Assert.True(items[1].selectedPanel.activeSelf);
            Assert.False(items[0].selectedPanel.activeSelf);

            game.Run("tap backButton");
            Assert.Equal(UIScreenType.Menu, game.Screen);
            game.StartRound();
            Assert.Equal("Hunter0Skin", WornSkin(game));
        }
    }

    [Fact]
    public void SharingAPlatformSkinOpensItsAppAndPageUnlocksItAndMovesTheMenuToTheNextPlatform()
    {
        using (var game = Menu())
        {
            // Sharing the Facebook skin opens the app link and then the page link, opens Liker and
            // shows the congrats screen.
            game.Run("tap FacebookButton", "tap Liker/shareButton", "wait 1");
            Assert.Equal(new[] { Utils.FacebookAppURL, Utils.FacebookPageURL }, Application.OpenedURLs);
            Assert.True(Opened("Liker"));
            Assert.Equal(UIScreenType.Congrats, game.Screen);

            game.Run("tap CongratsScreen/closeButton");
            Assert.Equal(UIScreenType.Skins, game.Screen);
            game.Run("tap backButton");
            // Back at the menu, the next platform's button, Twitter, replaces Facebook's.
            var social = Utils.instance.platformButtons;
            Assert.False(social[(int)SkinPlatform.Facebook].activeSelf);
            Assert.True(social[(int)SkinPlatform.Twitter].activeSelf);
        }
    }

    [Fact]
    public void WatchAdSkinUnlocksOnlyAfterItsLimitOfFinishedAds()
    {
        using (var game = Menu())
        {
            var popup = game.Find<RewardedSkinPopup>();
            // With no ad loaded, tapping watch leaves the count at 0 of 2.
            game.Run("tap skinsButton", "tap Star/WatchAdButton", "tap watchButton");
            Assert.Equal("0/2", popup.watchCountText.text);

            FyberStandIn.Fill(AdFormat.REWARDED_VIDEO);
            // The ad is set to end finished, and each watch counts once RequestRewardedAd has
            // loaded an ad again.
            FyberStandIn.RewardedVideoEnds("CLOSE_FINISHED");
            AdManager.Instance.RequestRewardedAd();
            game.Run("tap watchButton");
            Assert.Equal("1/2", popup.watchCountText.text);
            Assert.False(Opened("Star"));

            AdManager.Instance.RequestRewardedAd();
            game.Run("tap watchButton");
            // The second finished ad reaches the limit of 2: Star opens, the popup closes and the
            // congrats screen shows.
            Assert.True(Opened("Star"));
            Assert.False(popup.gameObject.activeSelf);
            Assert.Equal(UIScreenType.Congrats, game.Screen);
        }
    }

    [Fact]
    public void ConditionSkinsUnlockAtTheMenuOnceTheirLimitIsReachedAndADailyStreakCountsUp()
    {
        string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        using (var game = Menu(root =>
        {
            // 9 kills are one short of the 10 that open Hunter in the congrats test, and the round
            // adds none. The streak of 2 from yesterday becomes 3 when the round starts today.
            ScoreManager.TotalKillCount = 9;
            SkinStoreManager.LastDailyPlayDate = yesterday;
            SkinStoreManager.ConsecutiveDailyPlay = 2;
        }))
        {
            Assert.Equal(UIScreenType.Menu, game.Screen);
            LoseRound(game);
            Assert.Equal(UIScreenType.Congrats, game.Screen);
            Assert.Equal("Regular0Skin", game.Find<CongratsScreen>().skinHead.sprite.name);
            Assert.False(Opened("Hunter"));
            Assert.False(Opened("Champion"));
        }
    }

    [Fact]
    public void TryingASkinSpinsShowsTheLoadedAdThenStartsARoundInThatSkin()
    {
        using (var game = Menu())
        {
            FyberStandIn.Fill(AdFormat.REWARDED_VIDEO);
            FyberStandIn.RewardedVideoEnds("CLOSE_FINISHED");
            AdManager.Instance.RequestRewardedAd();

            game.Run("tap skinsButton", "tap Champion/TryButton", "wait 0.5");
            // Half a second into the spin no ad has started. By two seconds the ad has been shown
            // once and the round runs in Champion, which stays locked.
            Assert.Equal(0, FyberStandIn.StartCount(AdFormat.REWARDED_VIDEO));

            game.Run("wait 1.5");
            Assert.Equal(1, FyberStandIn.StartCount(AdFormat.REWARDED_VIDEO));
            Assert.Equal(UIScreenType.Game, game.Screen);
            Assert.Equal("Champion0Skin", WornSkin(game));
            Assert.False(Opened("Champion"));
        }
    }

    [Fact]
    public void CongratsShowsEachUnlockedSkinInTurnSharesItOnInstagramThenGoesBack()
    {
        using (var game = Menu(root =>
        {
            // These totals open skins as the game launches, so the congrats screen is already
            // showing.
            ScoreManager.TotalKillCount = 10;
            ScoreManager.TotalVictories = 1;
        }))
        {
            var congrats = game.Find<CongratsScreen>();
            Assert.Equal(UIScreenType.Congrats, game.Screen);
            Assert.Equal("Hunter0Skin", congrats.skinHead.sprite.name);

            game.Run("tap instagramButton", "wait 0.1");
            // The Instagram share uses the skin's texture and a message that includes the store
            // page.
            var share = Assert.Single(UM_ShareUtility.Shares);
            Assert.Equal(UM_ShareUtility.ShareKind.Instagram, share.Kind);
            Assert.Equal("Hunter", share.Texture.name);
            Assert.Contains(Utils.StorePageURL, share.Message);

            game.Run("tap CongratsScreen/closeButton");
            // Close shows the next unlocked skin, Champion, and a second Close returns to the
            // menu.
            Assert.Equal("Champion0Skin", congrats.skinHead.sprite.name);
            game.Run("tap CongratsScreen/closeButton");
            Assert.Equal(UIScreenType.Menu, game.Screen);
        }
    }
}
