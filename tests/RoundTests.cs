/*
 * Drives whole rounds through TestGame. Each test builds the menu with MenuTests.AtMenu plus a
 * tweak to the scene's Values, then advances the game with commands such as "wait", "stick",
 * "press" and "tap". Tests often move characters with TestGame.Place to force a case, then read
 * positions, health, UI text and persisted totals straight off the scene's behaviours and statics.
 * Some tests open a second TestGame with keepPrefs to read back totals the first run saved. The
 * private helpers check spacing, map bounds and polled conditions.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Turns a Values tweak into the configure callback that AtMenu takes, looking up the Values
    /// behaviour under the scene root when the callback runs.
    /// </summary>
    private static Action<GameObject> With(Action<Values> set)
    {
        return root => set(TestGame.Find<Values>(root));
    }

    /// <summary>
    /// Checks each unordered pair once, with j starting past i, so n points make n(n-1)/2
    /// comparisons; 24 trees give 276. A failure message names both points of the pair.
    /// </summary>
    private static void AllApart(Vector2[] points, float distance)
    {
        for (int i = 0; i < points.Length; i++)
            for (int j = i + 1; j < points.Length; j++)
                Assert.True(Vector2.Distance(points[i], points[j]) >= distance, points[i] + " near " + points[j]);
    }

    /// <summary>Runs frame by frame (two seconds at most) until done.</summary>
    private static void Until(TestGame game, Func<bool> done)
    {
        // 120 frames of 0.017 seconds come to about 2.04 seconds. The final assert fails the test
        // if the condition never turned true in that time.
        for (int i = 0; i < 120 && !done(); i++)
            game.Run("wait 0.017");
        Assert.True(done());
    }

    private static void InsideMap(Vector2[] points)
    {
        // Each axis is bounded separately, so the allowed region is the square from -92 to 92, not
        // a circle.
        Assert.All(points, p => Assert.True(Mathf.Abs(p.x) <= 92f && Mathf.Abs(p.y) <= 92f, p + " outside the map"));
    }

    [Fact]
    public void ARoundPlacesTheMapAndCharactersAndItsBorderClosesAndHurtsThoseOutside()
    {
        // A 10-second closing time lets the test catch the border partway through its shrink.
        using (var game = MenuTests.AtMenu(With(v => v.LivingAreaClosingTime = 10f)))
        {
            game.StartRound();
            // StartRound leaves the game on the loading screen, and the map is already filled by
            // then.
            Assert.Contains("screen: Loading", game.Output);

            var map = game.Find<MapGenerator>();
            // Collects the world positions of a container's direct children, dropping z.
            Vector2[] Placed(Transform container) => container.Cast<Transform>().Select(t => (Vector2)t.position).ToArray();
            var trees = Placed(map.TreeContainer);
            Assert.Equal(24, trees.Length);
            AllApart(trees, 6f);
            InsideMap(trees.Concat(Placed(map.BoxContainer)).Concat(Placed(map.WallContainer)).Concat(Placed(map.RangeWeaponContainer)).ToArray());
            // GetComponentsInChildren(true) also finds inactive power-ups, so positions with x of
            // 1000 or more are filtered out before the count of 15 is checked.
            var powerUps = game.Find<PowerUpPool>().GetComponentsInChildren<PowerUpCollectible>(true).Select(p => p.Rigidbody.position).Where(p => p.x < 1000f).ToArray();
            Assert.Equal(15, powerUps.Length);
            InsideMap(powerUps);
            AllApart(powerUps, 4f);

            var characters = GameManager.Instance.characters;
            // The characters list holds the player first and the bots after it, which is why the
            // bots are always taken with Skip(1).
            Assert.All(characters, c => Assert.True(c.IsAlive && c.Health == 100));
            InsideMap(characters.Select(c => c.position).ToArray());
            AllApart(characters.Select(c => c.position).ToArray(), 3f);
            Assert.Equal("Player", game.Player.nameText.text);
            // Ten distinct names for ten characters means no name repeats, matching the alive
            // count of "10".
            Assert.Equal(10, characters.Select(c => c.nameText.text).Distinct().Count());
            // Part index 4 is the part whose sprite name carries the skin, the same part that
            // WornSkin in SkinTests reads.
            Assert.All(characters, c => Assert.EndsWith("Skin", c.CharacterParts[4].sprite.name));
            Assert.Equal("10", game.Find<GameScreen>().aliveCount.text);

            var bots = characters.Skip(1).ToArray();
            // The player at the centre and bots[0] at x 10 stay inside the closing area, while
            // bots[1] at x 95 starts outside it.
            TestGame.Place(game.Player, Vector2.zero);
            TestGame.Place(bots[0], new Vector2(10f, 0f));
            TestGame.Place(bots[1], new Vector2(95f, 0f));
            game.Run("wait 4.5");
            float size = GameManager.Instance.CurrentLivingAreaSize;
            Assert.InRange(size, 50f, 57f);
            // The indicator is 1.5 units wide per unit of area size: a size of 54 gives a width of
            // 81.
            Assert.Equal(150f * size / 100f, game.Find<GameScreen>().areaIndicator.sizeDelta.x, 2);
            // The area mesh must have a corner vertex at (size, size).
            Assert.Contains(new Vector3(size, size), game.Find<ClosingArea>().GetComponent<MeshFilter>().mesh.vertices);
            Assert.Equal(100, game.Player.Health);
            Assert.Equal(100, bots[0].Health);
            // Only the character outside the area loses health, 30 to 50 points over the 4.5
            // seconds.
            Assert.InRange(bots[1].Health, 50, 70);
        }
    }

    [Fact]
    public void TheStickMovesAndTurnsThePlayerWhoAimsAtANearEnemy()
    {
        using (var game = MenuTests.AtMenu(With(v => v.AiCount = 1)))
        {
            game.StartRound();
            var bot = (AICharacter)GameManager.Instance.characters[1];
            TestGame.Place(game.Player, Vector2.zero);
            TestGame.Place(bot, new Vector2(50f, 0f));
            // A diagonal stick held for one second moves the player equally on x and y and turns
            // it to 45 degrees. At 50 units the bot is too far for the pointer to show.
            game.Run("stick 1 1", "wait 1");
            Vector2 moved = game.Player.position;
            Assert.InRange(moved.x, 5f, 8f);
            Assert.Equal(moved.x, moved.y, 2);
            Assert.Equal(45f, game.Player.rigidbody.rotation, 1);
            var pointer = game.Find<CharacterDetector>().PointerSprite;
            Assert.Equal(0f, pointer.color.a);

            game.Run("stick 0 0");
            // Four units below the player is near enough to aim. The player turns to about 270
            // degrees, straight down, and both the pointer and the bot's target mark become
            // opaque.
            TestGame.Place(bot, game.Player.position + new Vector2(0f, -4f));
            game.Run("wait 0.3"); // the bot walks up, still below
            Assert.InRange(game.Player.rigidbody.rotation, 260f, 280f);
            Assert.Equal(1f, pointer.color.a);
            Assert.Equal(1f, bot.TargetPoint.color.a);
        }
    }

    [Fact]
    public void BoostIsFasterWhileHeldUntilItsBarEmptiesThenTheBarRefills()
    {
        using (var game = MenuTests.AtMenu(With(v => v.AiCount = 1)))
        {
            game.StartRound();
            var bar = game.Find<BoostButton>().GetComponentsInChildren<Image>(true).First(i => i.name == "barImage");
            // Starting at x -60 and running right leaves room for the whole test. Each distance is
            // measured from that start.
            TestGame.Place(game.Player, new Vector2(-60f, 0f));
            game.Run("stick 1 0", "wait 1");
            float plain = game.Player.position.x + 60f;
            game.Run("press BoostButton", "wait 1");
            // The boosted second is compared with the plain one and must cover more than 30
            // percent more ground.
            float boosted = game.Player.position.x + 60f - plain;
            Assert.True(boosted > plain * 1.3f, boosted + " not faster than " + plain);
            Assert.InRange(bar.fillAmount, 0.6f, 0.75f);

            game.Run("wait 3");
            // After four seconds of boost the bar is empty even though the button is still held.
            // The next second's distance then falls back to within 10 percent of the plain one.
            Assert.True(bar.fillAmount < 0.01f);
            float x = game.Player.position.x;
            game.Run("wait 1");
            Assert.InRange(game.Player.position.x - x, plain * 0.9f, plain * 1.1f);
            game.Run("release BoostButton", "stick 0 0", "wait 5");
            // Five seconds after release, with the stick centred, the bar is full again.
            Assert.Equal(1f, bar.fillAmount);
        }
    }

    [Fact]
    public void TheRoundEndsWithThePlayersDeathOnTheDefeatBoardAndGoesBackToTheMenu()
    {
        // With outside damage of 100, a single tick outside the border kills a character at full
        // health.
        using (var game = MenuTests.AtMenu(With(v => v.OutsideDamage = 100)))
        {
            game.StartRound();
            game.Run("wait 1");
            TestGame.Place(game.Player, new Vector2(0f, 150f));
            game.Run("wait 1");
            Assert.False(game.Player.IsAlive);
            // The result screen does not open at the moment of death; it appears within the next
            // two seconds.
            Assert.Equal(UIScreenType.Game, game.Screen);
            game.Run("wait 2");
            Assert.Equal(UIScreenType.Result, game.Screen);

            var result = game.Find<EndGameScreen>();
            Assert.True(result.DefeatBoard.activeSelf);
            Assert.False(result.VictoryBoard.activeSelf);
            // The player is the first of ten characters to die, so its rank is last (#10), with no
            // kills and 2 seconds survived.
            Assert.Equal("#10", result.DefeatRank.text);
            Assert.Equal("0", result.DefeatLastKill.text);
            Assert.Equal("2", result.DefeatSurviveTime.text);
            // 32 is the base total of 30 plus the 2 seconds survived; the victory test checks its
            // totals against the same base of 30.
            Assert.Equal(32f, ScoreManager.TotalPlayTime);
            // After a defeat, tapping the result's container goes straight back to the menu.
            game.Run("tap Container");
            Assert.Equal(UIScreenType.Menu, game.Screen);
        }
    }

    [Fact]
    public void VictoryIsRankOneWithConfettiOnlyCloseLeavesItAndTotalsAddUpAcrossRuns()
    {
        // Three bots with 10 health each keep the round short, and outside damage of 100 finishes
        // the two bots that are placed outside.
        using (var game = MenuTests.AtMenu(With(v => { v.AiCount = 3; v.OutsideDamage = 100; v.CharacterHealth = 10; })))
        {
            // The totals are set before the round so that the second TestGame below can check that
            // this round's kill and victory were added to them.
            ScoreManager.TotalKillCount = 5;
            ScoreManager.TotalVictories = 2;
            game.StartRound();
            var bots = GameManager.Instance.characters.Skip(1).ToArray();
            TestGame.Place(game.Player, Vector2.zero);
            TestGame.Place(bots[0], new Vector2(2f, 0f));
            game.Player.AddHealth(10); // outlives the bot's blow back
            game.Run("tap AttackButton", "wait 0.5");
            Assert.False(bots[0].IsAlive);
            // With bots[0] dead, the other two bots are placed far outside in opposite directions,
            // leaving the player as the last one alive.
            TestGame.Place(bots[1], new Vector2(0f, 150f));
            TestGame.Place(bots[2], new Vector2(0f, -150f));
            game.Run("wait 1.5");

            var result = game.Find<EndGameScreen>();
            Assert.Equal(UIScreenType.Result, game.Screen);
            Assert.Equal(1, ScoreManager.LastRank);
            Assert.True(result.VictoryBoard.activeSelf);
            Assert.False(result.DefeatBoard.activeSelf);
            Assert.True(GameManager.Instance.confetti.activeSelf);
            Assert.Equal("1", result.VictoryLastKill.text);
            Assert.Equal(ScoreManager.LastSurviveTime.ToString(CultureInfo.InvariantCulture), result.LastVictoryTime.text);
            // Unlike after a defeat, tapping the container keeps the victory result on screen.
            // Only Close leaves it, and Close also turns the confetti off.
            game.Run("tap Container");
            Assert.Equal(UIScreenType.Result, game.Screen);
            game.Run("tap Close");
            Assert.Equal(UIScreenType.Congrats, game.Screen);
            Assert.False(GameManager.Instance.confetti.activeSelf);
        }
        // The survive time is read after the using block so the saved play total can be checked
        // against it.
        float time = ScoreManager.LastSurviveTime;
        using (var game = new TestGame(keepPrefs: true))
        {
            // 5 kills plus this round's 1 give 6, and 2 victories plus this one give 3. keepPrefs
            // makes the new game read what the first one saved.
            Assert.Equal(6, ScoreManager.TotalKillCount);
            Assert.Equal(3, ScoreManager.TotalVictories);
            Assert.Equal(30f + time, ScoreManager.TotalPlayTime);
        }
    }

    [Fact]
    public void TheBorderStopsAtItsMinimumAndHurtsOnlyThoseOutsideAGasMaskLess()
    {
        // With a 2-second closing time, the border has reached its end size before the 3-second
        // wait is over.
        using (var game = MenuTests.AtMenu(With(v => { v.AiCount = 2; v.LivingAreaClosingTime = 2f; })))
        {
            game.StartRound();
            game.Run("wait 3");
            var area = GameManager.Instance;
            Assert.Equal(5f, area.CurrentLivingAreaSize);

            var bots = area.characters.Skip(1).ToArray();
            TestGame.Place(bots[0], new Vector2(-30f, 30f));
            // bots[1] at (1, 1) is inside the 5-unit area, while bots[0] and the player, 30 units
            // out, are outside it.
            TestGame.Place(bots[1], new Vector2(1f, 1f));
            TestGame.Place(game.Player, new Vector2(30f, 0f));
            // Health is captured in characters order: the player, then bots[0], then bots[1].
            int[] before = area.characters.Select(c => c.Health).ToArray();
            game.Player.GetPowerUp(PowerUpType.GasMask);
            game.Run("wait 2.5");
            int plain = before[1] - bots[0].Health, masked = before[0] - game.Player.Health;
            Assert.InRange(plain, 20, 30);
            // The gas mask leaves 60 percent of the plain damage, using integer division: 25 plain
            // gives 15 masked, and 24 gives 14.
            Assert.Equal(plain * 6 / 10, masked);
            Assert.Equal(before[2], bots[1].Health);
            // The bot outside walks in towards the closed area
            Assert.InRange(Vector2.Distance(bots[0].position, Vector2.zero), 0f, 20f);
        }
    }

    [Fact]
    public void TheDailyPlayStreakGrowsOnTheNextDayStaysTheSameDayAndRestartsAfterAGap()
    {
        // Formats a date relative to today as yyyy-MM-dd, the form in which the streak date is
        // stored.
        string Day(int offset) => DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        using (var game = MenuTests.AtMenu())
        {
            // Yesterday's play with a streak of 1 makes today's round the next day, so the streak
            // grows to 2 and the date moves to today.
            SkinStoreManager.LastDailyPlayDate = Day(-1);
            SkinStoreManager.ConsecutiveDailyPlay = 1;
            game.StartRound();
            Assert.Equal(2, SkinStoreManager.ConsecutiveDailyPlay);
            Assert.Equal(Day(0), SkinStoreManager.LastDailyPlayDate);
        }
        using (var game = new TestGame(keepPrefs: true))
        {
            game.StartRound();
            Assert.Equal(2, SkinStoreManager.ConsecutiveDailyPlay);
            // The date set here, before the game is disposed, is kept for the next launch, where
            // the two-day gap restarts the streak at 1.
            SkinStoreManager.LastDailyPlayDate = Day(-2);
        }
        using (var game = new TestGame(keepPrefs: true))
        {
            game.StartRound();
            Assert.Equal(1, SkinStoreManager.ConsecutiveDailyPlay);
        }
    }

    [Fact]
    public void TheCameraEasesToItsSizeFollowsThePlayerAndShakesOnAHitThenStops()
    {
        using (var game = MenuTests.AtMenu(With(v => v.AiCount = 1)))
        {
            var camera = game.Find<FollowingCamera>();
            var lens = camera.GetComponent<Camera>();
            // At the menu the camera size is 5. Once the game screen shows, it eases toward 20 and
            // is still in between after 0.1 seconds.
            Assert.Equal(5f, lens.orthographicSize);
            game.Run("tap playButton");
            Until(game, () => game.Screen == UIScreenType.Game);
            game.Run("wait 0.1");
            Assert.InRange(lens.orthographicSize, 5.5f, 19.5f);
            TestGame.Place(game.Player, Vector2.zero);
            // Moving for a second and then stopping gives the camera time to finish easing and
            // settle on the player, at z -10.
            game.Run("stick 0 -1", "wait 1", "stick 0 0", "wait 0.1");
            Assert.Equal(20f, lens.orthographicSize);
            Vector2 player = game.Player.position;
            Assert.Equal(player, (Vector2)camera.transform.position);
            Assert.Equal(-10f, camera.transform.position.z);

            // A bot put beside the player swings at it by itself; once it has hit, it is put out of reach.
            var bot = GameManager.Instance.characters[1];
            TestGame.Place(bot, player + new Vector2(2f, 0f));
            Until(game, () => game.Player.Health < 100);
            // The bot is moved 100 units away right after its first hit, so no later hit restarts
            // the shake.
            TestGame.Place(bot, player + new Vector2(0f, 100f));
            Assert.True(CameraShake.Instance.isShaking);
            game.Run("wait 0.05");
            Assert.NotEqual(player, (Vector2)camera.transform.position);
            // During the shake the camera stays within 0.15 units of the player. Within half a
            // second the shake stops and the camera is back exactly on the player.
            Assert.True(Vector2.Distance(player, camera.transform.position) <= 0.15f);
            game.Run("wait 0.5");
            Assert.False(CameraShake.Instance.isShaking);
            Assert.Equal(player, (Vector2)camera.transform.position);

            // A patrol stopped by its interrupt patrols again when started again.
            var patrol = PatrollingCamera.Instance;
            patrol.StartCamPatrol();
            // Setting interrupt after the patrol starts stops it within 0.1 seconds, and a fresh
            // StartCamPatrol runs it again.
            patrol.interrupt = true;
            game.Run("wait 0.1");
            Assert.False(patrol.isPatrolling);
            patrol.StartCamPatrol();
            game.Run("wait 0.1");
            Assert.True(patrol.isPatrolling);
        }
    }

    [Fact]
    public void TheFpsDisplayShowsFrameTimeAndRate()
    {
        using (var game = new TestGame())
        {
            game.Run("wait 2");
            // The expected label matches 60 frames a second: 1000/60 = 16.67 ms, shown with one
            // decimal place.
            Assert.Contains("16.7 ms (60 fps)", GUI.Labels);
        }
    }
}
