/*
 * Checks the scene's calls out to services: leaderboard and share, the rate popup, ad requests and
 * their analytics events, analytics buckets, cross-promotion over HTTP and install-referrer
 * attribution. Each test builds the menu with SkinTests.Menu. Its configure callback can set
 * private inspector fields or the answer function WebStandIn.Server, so these are in place before
 * the scene's behaviours run. Results are read back from what the service classes recorded:
 * FyberStandIn's request and start counts, GameAnalytics design events, Firebase and Facebook
 * events and properties, opened URLs and WebStandIn.Requests. Cross-promotion bodies travel as AES
 * ciphertext inside a JSON "data" field, encrypted and decrypted here with the scene's secret.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using DalraVo.Crosspromotion;
using DalraVo.Security;
using Facebook.Unity;
using Firebase.Analytics;
using FyberPlugin;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class ServiceTests
{
    /// <summary>Sets a private field of one of the scene's behaviours before it wakes (inspector values; the ad timeout), to shorten waits.</summary>
    private static void Inspector<T>(GameObject root, string field, object value) where T : Component
    {
        // Only non-public instance fields are found. For a misspelt or public name GetField
        // returns null and SetValue throws a NullReferenceException, so the test fails at setup.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(TestGame.Find<T>(root), value);
    }

    private static bool Designed(string name)
    {
        // True if GameAnalytics has recorded any design event with exactly this name.
        return GameAnalytics.DesignEvents.Any(e => e.EventName == name);
    }

    private static WebStandIn.Response Encrypted(string json, string secret = Scene.CrossPromotionSecret)
    {
        // Builds an answer shaped like the server's, {"data":"<ciphertext>"}. Passing another
        // secret gives an answer the game cannot decrypt.
        return WebStandIn.Response.FromText("{\"data\":\"" + DalraVoSecurity.EncryptStringAES(json, secret) + "\"}");
    }

    private static string Decrypted(WebStandIn.Request request)
    {
        // Reverses the game's request body: reads the data field from the JSON, then decrypts it
        // with the scene's secret.
        return DalraVoSecurity.DecryptStringAES(JsonUtility.FromJson<Data>(request.text).data, Scene.CrossPromotionSecret);
    }

    /// <summary>
    /// A filled promotion answer. The icon's cache key comes from the campaign id and version
    /// ("c1-icon-3"), and req_id is echoed back in the click report.
    /// </summary>
    private const string Fill = "{\"status\":\"FILL\",\"req_id\":\"r7\",\"campaign\":{\"id\":\"c1\",\"version\":\"3\",\"image_url\":\"https://cdn.test/icon.png\"},"
        + "\"strategy\":{\"id\":\"s1\",\"version\":\"2\"},\"project\":{\"store_url\":\"https://store.test/other-game\"}}";

    [Fact]
    public void LeaderboardAndShareButtonsCallThePlatformWithTheGamesTextAndStoreAddress()
    {
        using (var game = SkinTests.Menu())
        {
            // Each button calls the platform once. The share carries the fixed caption and a
            // message that ends with the store page address.
            game.Run("tap LeaderboardButton", "tap ShareButton");
            Assert.Equal(1, Social.LeaderboardShown);
            var share = Assert.Single(UM_ShareUtility.Shares);
            Assert.Equal("Share...", share.Caption);
            Assert.Equal("Best battle royale game on the market! Join #galnelio " + Utils.StorePageURL, share.Message);
        }
    }

    [Fact]
    public void AfterAGoodRoundTheRatePopupOpensTheStoreAndAfterTheNextALoadedInterstitialIsShownAndCounted()
    {
        using (var game = SkinTests.Menu(root =>
        {
            // A 1-second minimum survive time lets the short lost round qualify for the rate
            // popup. The shortened interstitial waits mean an ad is due by the second round.
            Inspector<RatePopup>(root, "minSurviveTime", 1f);
            Inspector<AdManager>(root, "interstitialWaitTime", 5f);
            Inspector<AdManager>(root, "interstitialMinPlayTime", 1f);
        }))
        {
            // An interstitial is filled from the start, yet the first round shows the rate popup
            // and no ad.
            FyberStandIn.Fill(AdFormat.INTERSTITIAL);
            var rate = game.Find<RatePopup>();
            SkinTests.LoseRound(game);
            Assert.Equal(UIScreenType.Menu, game.Screen);
            Assert.True(rate.panel.activeSelf);
            Assert.Equal(0, FyberStandIn.StartCount(AdFormat.INTERSTITIAL));
            game.Run("tap rateButton");
            // Rating opens only the store page and closes the popup.
            Assert.Equal(new[] { Utils.StorePageURL }, Application.OpenedURLs);
            Assert.False(rate.panel.activeSelf);

            SkinTests.LoseRound(game);
            Assert.False(rate.panel.activeSelf);
            // After the second round the loaded interstitial is shown once. The count is stored in
            // DataManager and in the Firebase "Interstitial" property.
            Assert.Equal(1, FyberStandIn.StartCount(AdFormat.INTERSTITIAL));
            Assert.Equal(1, DataManager.InterstitialAdCount);
            Assert.Equal("1", FirebaseAnalytics.UserProperties["Interstitial"]);
            // Right after the round the menu's RateButton does not open the panel; three seconds
            // later it does.
            game.Run("tap RateButton");
            Assert.False(rate.panel.activeSelf);
            game.Run("wait 3", "tap RateButton");
            Assert.True(rate.panel.activeSelf);
        }
    }

    [Fact]
    public void AdsAreRequestedOnTheirIntervalsFromANewSessionAndARoundAndTheirResultsReported()
    {
        using (var game = SkinTests.Menu(root =>
        {
            // Interstitial requests wait 1, 2 and then 4 seconds, and a loaded interstitial times
            // out after 2 seconds.
            Inspector<AdManager>(root, "interstitialAdWaitIntervals", new[] { 1f, 2f, 4f });
            Inspector<AdManager>(root, "INT_AD_TIMEOUT_SEC", 2f);
        }))
        {
            Assert.True(FyberStandIn.SdkStarted);
            Assert.Equal(0, FyberStandIn.RequestCount(AdFormat.REWARDED_VIDEO));
            // Nothing is filled yet, so the request made after 1 second fails, and 2 seconds later
            // a second request has been made. The no-fill result reaches GameAnalytics, Firebase
            // and Facebook alike.
            game.Run("wait 1.1");
            Assert.Equal(1, FyberStandIn.RequestCount(AdFormat.INTERSTITIAL));
            game.Run("wait 2");
            Assert.Equal(2, FyberStandIn.RequestCount(AdFormat.INTERSTITIAL));
            Assert.True(Designed("AD_INT_REQ_NO_FILL"));
            Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "AD_INT_REQ_NO_FILL");
            Assert.Contains(FB.AppEvents, e => e.Name == "AD_INT_REQ_NO_FILL");

            // With both formats filled, starting a round makes the single rewarded request, which
            // loads. Three seconds later a third interstitial request loads as well.
            FyberStandIn.Fill(AdFormat.INTERSTITIAL);
            FyberStandIn.Fill(AdFormat.REWARDED_VIDEO);
            game.Run("tap playButton", "wait 1.5");
            Assert.Equal(1, FyberStandIn.RequestCount(AdFormat.REWARDED_VIDEO));
            Assert.True(AdManager.Instance.IsRewardedAdLoaded());
            Assert.True(Designed("AD_REW_REQ_FILLED"));
            game.Run("wait 3");
            Assert.Equal(3, FyberStandIn.RequestCount(AdFormat.INTERSTITIAL));
            Assert.True(AdManager.Instance.IsInterstitialAdLoaded());
            Assert.True(Designed("AD_INT_REQ_FILLED"));
            // Six seconds on, the loaded interstitial has passed its timeout; this is reported and
            // a fourth request follows.
            game.Run("wait 6");
            Assert.True(Designed("AD_INT_TIMEOUT"));
            Assert.Equal(4, FyberStandIn.RequestCount(AdFormat.INTERSTITIAL));
        }
    }

    [Fact]
    public void AdManagerDropsARewardedAdWhoseNextRequestFailsAndTheSessionShowsTheBanner()
    {
        using (var game = SkinTests.Menu())
        {
            var menu = game.Find<MenuScreen>();
            FyberStandIn.Fill(AdFormat.REWARDED_VIDEO);
            SkinTests.LoseRound(game);
            // A loaded rewarded ad shows the menu's multiple play button.
            Assert.True(menu.PlayButtonMultiple.activeSelf);
            // When the next request fails, the held rewarded ad is dropped at once and the menu
            // switches back to the normal play button.
            FyberStandIn.NoFill(AdFormat.REWARDED_VIDEO);
            AdManager.Instance.RequestRewardedAd();
            Assert.False(AdManager.Instance.IsRewardedAdLoaded());
            Assert.True(menu.PlayButtonNormal.activeSelf);
            Assert.False(menu.PlayButtonMultiple.activeSelf);
            Assert.True(Designed("AD_REW_REQ_NO_FILL"));

            // the session shows the banner once its wait is over
            FyberStandIn.Fill(AdFormat.BANNER);
            // Ten seconds of session are enough for the banner to be shown, and HideBannerAd takes
            // it down.
            game.Run("wait 10");
            Assert.True(FyberStandIn.BannerShowing);
            Assert.True(AdManager.Instance.IsShowingBanner);
            AdManager.Instance.HideBannerAd();
            Assert.False(FyberStandIn.BannerShowing);
        }
    }

    [Fact]
    public void ButtonsRoundsAndAdsAreReportedToEachAnalyticsServiceWithTheTotalsBuckets()
    {
        using (var game = SkinTests.Menu(root =>
        {
            // The totals are set before the scene wakes, so the buckets reported after the round
            // come from 7 kills and a play time just over 3000.
            ScoreManager.TotalKillCount = 7;
            ScoreManager.TotalPlayTime = 3000f;
        }))
        {
            SkinTests.LoseRound(game);
            game.Run("wait 1");
            Assert.True(Designed(AnalyticManager.MainMenuPlay));
            // The Play press becomes a "UI_Button" event: on Firebase with the screen and button
            // names, on Facebook with the button name.
            var firebase = FirebaseAnalytics.Events.First(e => e.Name == "UI_Button");
            Assert.Equal("MainMenu", firebase["ScreenType"]);
            Assert.Equal("Play", firebase["ButtonName"]);
            var facebook = FB.AppEvents.First(e => e.Name == "UI_Button");
            Assert.Equal("Play", facebook.Parameters["ButtonName"]);

            // 7 kills fall into Kills_5, the largest bucket at or below 7. 0 victories give
            // Victories_0, and the play time gives Time_50.
            Assert.Equal("Kills_5", GameAnalytics.CustomDimension01);
            Assert.Equal("Victories_0", GameAnalytics.CustomDimension02);
            Assert.Equal("Time_50", GameAnalytics.CustomDimension03);
            Assert.Equal("Time_50", FirebaseAnalytics.UserProperties["Time"]);
            Assert.True(Designed("AD_INT_REQ_NO_FILL"));
        }
    }

    [Fact]
    public void AnalyticsBucketsPutEachCountInTheBucketAtOrBelowItAndPastTheLastInTheOpenOne()
    {
        using (new TestGame())
        {
            // 100 is the last kills bucket and 50 the last victories bucket; one more goes into
            // the open Inf bucket.
            AnalyticManager.SetGameAnalyticCustomDimension01(100);
            Assert.Equal("Kills_100", GameAnalytics.CustomDimension01);
            AnalyticManager.SetGameAnalyticCustomDimension01(101);
            Assert.Equal("Kills_Inf", GameAnalytics.CustomDimension01);
            AnalyticManager.SetGameAnalyticCustomDimension02(50);
            Assert.Equal("Victories_50", GameAnalytics.CustomDimension02);
            AnalyticManager.SetGameAnalyticCustomDimension02(51);
            Assert.Equal("Victories_Inf", GameAnalytics.CustomDimension02);
            // A play time of 0 is reported in the lowest bucket, Time_5, and 131 lies past the
            // last bucket.
            AnalyticManager.SetGameAnalyticCustomDimension03(0);
            Assert.Equal("Time_5", GameAnalytics.CustomDimension03);
            AnalyticManager.SetGameAnalyticCustomDimension03(131);
            Assert.Equal("Time_Inf", GameAnalytics.CustomDimension03);

            AnalyticManager.SetRewardedFirebaseAnalyticUserProperty(0);
            Assert.Equal("0", FirebaseAnalytics.UserProperties["Rewarded"]);
            AnalyticManager.SetRewardedFirebaseAnalyticUserProperty(149);
            Assert.Equal("100", FirebaseAnalytics.UserProperties["Rewarded"]);
            AnalyticManager.SetRewardedFirebaseAnalyticUserProperty(151);
            Assert.Equal("250", FirebaseAnalytics.UserProperties["Rewarded"]);
            // For interstitials, 150 is a bucket of its own, and 251 is reported as 250; this
            // property has no open bucket.
            AnalyticManager.SetInterstitialFirebaseAnalyticUserProperty(150);
            Assert.Equal("150", FirebaseAnalytics.UserProperties["Interstitial"]);
            AnalyticManager.SetInterstitialFirebaseAnalyticUserProperty(251);
            Assert.Equal("250", FirebaseAnalytics.UserProperties["Interstitial"]);
        }
    }

    [Fact]
    public void CrossPromotionRequestsEncryptedShowsTheCachedIconAndAClickSendsTheActionAndOpensTheStore()
    {
        // An 8 by 8 PNG is the icon the server returns, so its width and base64 form can be
        // checked later.
        var png = new Texture2D(8, 8).EncodeToPNG();
        // Ad requests get the encrypted fill, the icon address gets the PNG bytes, and every other
        // request gets an encrypted OK status.
        using (var game = SkinTests.Menu(root => WebStandIn.Server = request =>
            request.url.Contains("/ad?") ? Encrypted(Fill)
            : request.url == "https://cdn.test/icon.png" ? new WebStandIn.Response(200, png)
            : Encrypted("{\"status\":\"OK\"}")))
        {
            game.Run("wait 1");
            // The first request is the ad request. It carries the API key in the query and a
            // REQUEST body that counts this as session 1.
            var ad = WebStandIn.Requests[0];
            Assert.EndsWith("/ad?api_key=" + Scene.CrossPromotionKey, ad.url);
            string sent = Decrypted(ad);
            Assert.Contains("\"REQUEST\"", sent);
            Assert.Contains("\"session_count\": 1", sent);
            // The downloaded icon is cached in PlayerPrefs as base64 under the campaign's key.
            Assert.Equal(Convert.ToBase64String(png), PlayerPrefs.GetString("c1-icon-3"));

            var promo = game.Find<CrossPromotionButton>();
            Assert.Equal(8, promo.GetComponentInChildren<UnityEngine.UI.Image>().sprite.texture.width);
            // Once an ad is loaded, the promotion button sits at x 36.
            Assert.Equal(36f, ((RectTransform)promo.GetComponentInChildren<UnityEngine.UI.Button>().transform).anchoredPosition.x);

            game.Run("tap CrossPromoButton");
            // The click is the last request: an action call whose CLICK body carries the fill's
            // req_id. The store link from the fill is then opened.
            var click = WebStandIn.Requests.Last();
            Assert.Contains("/action?api_key=", click.url);
            Assert.Contains("\"CLICK\"", Decrypted(click));
            Assert.Contains("\"req_id\": \"r7\"", Decrypted(click));
            Assert.Equal(new[] { "https://store.test/other-game" }, Application.OpenedURLs);
        }
    }

    [Fact]
    public void CrossPromotionTakesACachedIconWithoutDownloadingIt()
    {
        // The icon is already cached under the fill's key, and the server answers only the ad
        // request, so any attempt to download the icon would show up as a second request.
        string icon = Convert.ToBase64String(new Texture2D(8, 8).EncodeToPNG());
        // the second load keeps the handler's statics, as a scene reload does
        for (int load = 0; load < 2; load++)
        {
            using (var game = SkinTests.Menu(root =>
            {
                PlayerPrefs.SetString("c1-icon-3", icon);
                WebStandIn.Server = request => request.url.Contains("/ad?") ? Encrypted(Fill) : null;
            }))
            {
                game.Run("wait 1");
                Assert.Single(WebStandIn.Requests);
                Assert.True(CrossPromotionHandler.Instance.IsAdLoaded());
                Assert.Equal(36f, ((RectTransform)game.Find<CrossPromotionButton>().GetComponentInChildren<UnityEngine.UI.Button>().transform).anchoredPosition.x);

                // a second handler awakes and goes: the first keeps its ad
                UnityEngine.Object.Instantiate(CrossPromotionHandler.Instance, null);
                game.Run("wait 0.1");
                Assert.True(CrossPromotionHandler.Instance.IsAdLoaded());
            }
        }
    }

    [Fact]
    public void AnAnswerUnderAnotherSecretLoadsNoPromotion()
    {
        const string other = "another-secret-of-32-characters!";
        // Every answer is the fill encrypted under a different secret, which the game cannot read.
        using (var game = SkinTests.Menu(root => WebStandIn.Server = request => Encrypted(Fill, other)))
        {
            game.Run("wait 1");
            // When the answer cannot be read, no second request is made within the second and no
            // ad is loaded.
            Assert.Single(WebStandIn.Requests);
            Assert.False(CrossPromotionHandler.Instance.IsAdLoaded());
        }
    }

    [Fact]
    public void AnInstallReferrerPostsTheChosenValuesAsAFormAndSendsTheAttributionEvent()
    {
        using (var game = SkinTests.Menu(root => WebStandIn.Server = request => WebStandIn.Response.FromText("ok")))
        {
            const string referrer = "utm_source=google-play&utm_medium=organic&utm_campaign=spring";
            game.Find<ClownAttribution>().onInstallHandler(referrer);
            game.Run("wait 0.1");
            var form = WebStandIn.Requests.Last();
            // The form is sent by POST to GoogleAgent's form address.
            Assert.Equal(game.Find<GoogleAgent>()._formURL, form.url);
            Assert.Equal("POST", form.method);
            // The body is url-form encoded with entries in a fixed order: entry.2 is the device
            // id, entries 3 to 5 are source, medium and campaign, and entry.6 is the whole
            // referrer, url-encoded.
            Assert.Equal("entry.1=clown_null&entry.2=" + SystemInfo.deviceUniqueIdentifier + "&entry.3=google-play&entry.4=organic&entry.5=spring&entry.6="
                + WebUtility.UrlEncode(referrer), form.text);
            // The design event joins source, medium and campaign with colons.
            Assert.True(Designed("Attribution:google-play:organic:spring"));
        }
    }

    [Fact]
    public void ReferrerIsParsedInBothEncodingsAndAMissingValueReadsClownNull()
    {
        using (var game = SkinTests.Menu())
        {
            var clown = game.Find<ClownAttribution>();
            clown.onInstallHandler("utm_source=google-play&utm_medium=organic");
            Assert.Equal("google-play", clown.getString("utm_source"));
            Assert.Equal("organic", clown.getString("utm_medium"));
            // The referrer has no campaign, so getString returns clown_null for it.
            Assert.Equal("clown_null", clown.getString("utm_campaign"));

            // A fully percent-encoded referrer, with %3D for = and %26 for &, is decoded before it
            // is split.
            clown.onInstallHandler("utm_source%3Dnewsletter%26utm_medium%3Demail");
            Assert.Equal("newsletter", clown.getString("utm_source"));
            Assert.Equal("email", clown.getString("utm_medium"));
            Assert.True(Designed("Attribution:newsletter:email:clown_null"));

            // a key without a value, a repeated key (the last counts), a single encoded pair
            clown.onInstallHandler("utm_source=ads&utm_medium=&utm_source=google-play&utm_campaign=spring");
            // The empty medium reads clown_null, and the repeated source keeps its last value,
            // google-play.
            Assert.True(Designed("Attribution:google-play:clown_null:spring"));
            // A single encoded pair with no & is parsed as well.
            clown.onInstallHandler("utm_source%3Dnewsletter");
            Assert.Equal("newsletter", clown.getString("utm_source"));
        }
    }
}
