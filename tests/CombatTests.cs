/*
 * Plays rounds through TestGame's scripted input and checks combat outcomes: damage and its hit
 * flash, weapon pick-up, ammo and inventory, boxes and power-ups, kills and their notifications,
 * hiding in bushes, screenshots and knock-back. Round launches a fresh game, lets an optional
 * callback edit component values under the root object, and taps through the first screen and the
 * tutorial into a round. The other helpers then move characters with TestGame.Place and let game
 * time pass with game.Run. Bots are taken by index from GameManager.Instance.characters, so a test
 * that needs several fresh targets uses a different index for each.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    /// <summary>A first launch played into a round (first screen, tutorial's Play).</summary>
    private static TestGame Round(Action<GameObject> configure = null)
    {
        var game = new TestGame(configure);
        game.Run("tap playButton", "tap ActionButton", "wait 0.5");
        Assert.Equal(UIScreenType.Game, game.Screen);
        return game;
    }

    private static Character Bot(int i = 1)
    {
        // Index 1 is the default; none of these helpers pass 0.
        return GameManager.Instance.characters[i];
    }

    /// <summary>Puts a bot the given distance in front of the player (from there it goes its own way).</summary>
    private static Character Facing(TestGame game, float distance, int i = 1)
    {
        var player = game.Player;
        var bot = Bot(i);
        // The offset is the player's facing, taken from its rigidbody rotation through
        // Utilities.DegtoVector2 and scaled by distance; 2.5 is the distance the melee tests use
        // as striking range.
        TestGame.Place(bot, player.position + Utilities.DegtoVector2(player.rigidbody.rotation) * distance);
        return bot;
    }

    /// <summary>Small magazines so that a weapon empties in a few shots, and health enough to outlive them (inspector values).</summary>
    private static void Ammo(GameObject root, int ammo)
    {
        // Runs inside the configure callback, so it edits the Values and GameManager components
        // under the root before the round uses them; health 1000 lets bots survive every shot, and
        // the tests then read damage as 1000 minus health.
        var values = TestGame.Find<Values>(root);
        values.CharacterHealth = values.MaxCharacterHealth = 1000;
        foreach (var data in TestGame.Find<GameManager>(root).RangeWeapons)
            data.ammo = ammo;
    }

    private static IdleRangeWeapon IdleWeapon(TestGame game, RangeWeaponType type)
    {
        // Takes the first idle weapon of that type whose x is above -100, skipping ones placed
        // farther left; First throws if the map has no such weapon.
        return game.Find<MapGenerator>().RangeWeaponContainer.GetComponentsInChildren<IdleRangeWeapon>()
            .First(w => w.Data.type == type && w.transform.position.x > -100f);
    }

    /// <summary>Puts the player on a map object's pick-up spot.</summary>
    private static void StandOn(TestGame game, Component thing)
    {
        // Centres the player on the object's collider bounds, then lets 0.05 s of game time pass
        // so the pick-up happens before the caller asserts.
        TestGame.Place(game.Player, thing.GetComponent<Collider2D>().bounds.center);
        game.Run("wait 0.05");
    }

    private static Transform Box(TestGame game, string tag)
    {
        // Children of the box container, filtered by tag and by the same x above -100 rule as
        // IdleWeapon.
        return game.Find<MapGenerator>().BoxContainer.Cast<Transform>().First(b => b.CompareTag(tag) && b.position.x > -100f);
    }

    private static PowerUpCollectible PowerUpBox(TestGame game, PowerUpType? type = null)
    {
        // Power-up boxes under the pool whose x is below 1000, optionally of one type; with a null
        // type the first such box is taken.
        return game.Find<PowerUpPool>().GetComponentsInChildren<PowerUpCollectible>().First(p => p.transform.position.x < 1000f && (type == null || p.PowerUpType == type));
    }

    [Fact]
    public void MeleeAttackHurtsTheEnemyInFrontButNotTheAttacker()
    {
        using (var game = Round())
        {
            var bot = Facing(game, 2.5f);
            game.Run("tap AttackButton", "wait 0.1");
            Assert.Equal(90, bot.Health);
            // Checked 0.1 s after the tap, the hurt tint on part 4 must still be on, as an exact
            // colour with alpha 0.7; by 0.3 s it must be white again.
            Assert.Equal(new Color(1f, 0.5725f, 0.5725f, 0.7f), bot.CharacterParts[4].color);
            Assert.True(bot.healthBar.size.x < 5f);
            Assert.NotEmpty(game.Find<BloodPool>().GetComponentsInChildren<SpriteRenderer>());
            Assert.Equal(90, game.Player.Health); // the bot's blow back only: the player's own swing spares it
            game.Run("wait 0.2");
            Assert.Equal(Color.white, bot.CharacterParts[4].color);
        }
    }

    [Fact]
    public void EachRangeWeaponIsPickedUpFiresDamagesCountsAmmoAndIsDroppedWhenEmpty()
    {
        // Magazines of 2: pressing fires the first round, leaving "1" on the ammo text, and
        // holding for 2 s fires the second and empties the weapon.
        using (var game = Round(root => Ammo(root, 2)))
        {
            var types = new[] { RangeWeaponType.MiniGun, RangeWeaponType.ShotGun, RangeWeaponType.Triple, RangeWeaponType.Laser, RangeWeaponType.Flame };
            for (int i = 0; i < types.Length; i++)
            {
                StandOn(game, IdleWeapon(game, types[i]));
                Assert.Equal(WeaponMode.Range, game.Player.Mode);
                Assert.Equal(types[i], game.Player.rangeWeapon.Weapon.Data.type);
                // Each weapon gets its own bot, i + 1, so damage from an earlier weapon cannot be
                // counted again; the five types use characters 1 to 5.
                var bot = Facing(game, 6f, i + 1);
                game.Run("press AttackButton");
                Assert.Equal("1", game.Find<GameScreen>().ammoAmountText.text);
                game.Run("wait 2", "release AttackButton");
                Assert.True(bot.Health < 1000, types[i] + " did not damage");
                // An empty weapon is dropped: the player is back to melee with no range weapon,
                // the ammo panel is hidden and the "Out of ammo" notice is shown.
                Assert.Equal(WeaponMode.Melee, game.Player.Mode);
                Assert.Null(game.Player.rangeWeapon.Weapon);
                Assert.False(game.Find<GameScreen>().ammoInfo.gameObject.activeSelf);
                Assert.Equal("Out of ammo", NotificationSystem.Instance.NotificationStaticText.text);
            }
        }
    }

    [Fact]
    public void BoxesGiveAmmoHealthAndPowerUpsAndADeadPlayersPowerUpsDropAsBubbles()
    {
        // The health box is expected to lift the start health of 50 to 90, and melee damage 40
        // lets the bot kill the player within the 2 s waited below.
        using (var game = Round(root =>
        {
            TestGame.Find<Values>(root).CharacterHealth = 50;
            TestGame.Find<GameManager>(root).MeleeWeapons[0].damage = 40;
        }))
        {
            var player = game.Player;
            StandOn(game, IdleWeapon(game, RangeWeaponType.MiniGun));
            // Holding the MiniGun gives the ammo box something to fill; SecondaryButton takes the
            // box the player stands on.
            StandOn(game, Box(game, "AmmoBox"));
            game.Run("tap SecondaryButton");
            Assert.Equal(90, player.rangeWeapon.Weapon.Data.ammo);
            StandOn(game, Box(game, "HealthBox"));
            game.Run("tap SecondaryButton");
            Assert.Equal(90, player.Health);

            var box = PowerUpBox(game);
            // The type is read before the pick-up so the later checks, including the dropped
            // bubble's type, can refer to it.
            var type = box.PowerUpType;
            StandOn(game, box);
            game.Run("tap SecondaryButton", "wait 0.1");
            Assert.Equal("1", player.powerUpText.text);
            Assert.Equal(type + " power-up", PowerUpAnimScript.Instance.PowerUpDescription.text);
            Assert.True(GameScreen.Instance.powerUps.Single(p => p.PowerUpType == type).gameObject.activeSelf);

            // A bot in front of the player kills it with its own blows: its power-up drops as a bubble.
            Facing(game, 2.5f);
            // The death spot is taken now; the bubble must land within 5 units of it.
            Vector2 at = player.position;
            game.Run("wait 2");
            Assert.False(player.IsAlive);
            Assert.Contains(game.Find<PowerUpPool>().GetComponentsInChildren<PowerUpCollectible>(), p =>
                p.spriteRenderer.sprite == p.bubbleSprite && p.PowerUpType == type && Vector2.Distance(p.transform.position, at) <= 5f);
        }
    }

    private static void Frail(GameObject root)
    {
        TestGame.Find<Values>(root).CharacterHealth = 5;
    }

    [Fact]
    public void KillingABotCountsAndPlaysItsDeathAndABotThatKillsThePlayerByItselfIsNamed()
    {
        using (var game = Round(Frail))
        {
            // Frail sets the start health to 5, so one swing kills the bot, while these extra 10
            // keep the player alive.
            game.Player.AddHealth(10); // outlives the bot's blow back
            var bot = Facing(game, 2.5f);
            game.Run("tap AttackButton", "wait 0.2");
            Assert.False(bot.IsAlive);
            Assert.Equal(1f, bot.CharacterAnimator.GetCurrentAnimatorStateInfo(0).length);
            Assert.Contains(game.Find<DeathIconPool>().GetComponentsInChildren<SpriteRenderer>(), i => Vector2.Distance(i.transform.position, bot.position) < 0.1f);
            // One death takes the kill count to 1 and the alive count to 9.
            Assert.Equal("1", GameScreen.Instance.killCount.text);
            Assert.Equal("9", GameScreen.Instance.aliveCount.text);

            // Another bot walks up to the player and kills it with its own attack.
            var killer = Facing(game, 4f, 2);
            // Bot 2 starts 4 units ahead, beyond the 2.5 used for melee, so it must close in and
            // strike within 0.5 s.
            game.Run("wait 0.5");
            Assert.False(game.Player.IsAlive);
            Assert.Equal(1, killer.KillCount);
            // The Kill notification for the first bot shows first; after 1.2 s more the death
            // notice has replaced it.
            game.Run("wait 1.2"); // after the Kill notification
            Assert.Equal("You were killed by", NotificationSystem.Instance.NotificationStaticText.text);
            Assert.Equal(killer.nameText.text, NotificationSystem.Instance.NotificationDynamicText.text);
        }
    }

    [Fact]
    public void NotificationsShowOneAfterAnotherWithTheirIconsThenHide()
    {
        // Health 5 and magazines of 1: the MiniGun's single bullet kills the bot and empties the
        // weapon at once, so a Kill and an Out of ammo notice arise together and must queue.
        using (var game = Round(root =>
        {
            Frail(root);
            foreach (var data in TestGame.Find<GameManager>(root).RangeWeapons)
                data.ammo = 1;
        }))
        {
            var notifications = NotificationSystem.Instance;
            StandOn(game, IdleWeapon(game, RangeWeaponType.MiniGun));
            var bot = Facing(game, 6f);
            game.Run("tap AttackButton", "wait 0.3");
            Assert.False(bot.IsAlive);
            Assert.Null(game.Player.rangeWeapon.Weapon);
            Assert.Equal("Kill", notifications.NotificationIcon.sprite.name);
            // The notice is split into a static and a dynamic text; joined with a space they must
            // read as one sentence ending in the bot's name.
            Assert.Equal("You killed " + bot.nameText.text, notifications.NotificationStaticText.text + " " + notifications.NotificationDynamicText.text);
            // At 1.8 s after the tap the queue has moved on to the Reload notice; at 3.4 s nothing
            // is left and the system's object is hidden.
            game.Run("wait 1.5");
            Assert.Equal("Reload", notifications.NotificationIcon.sprite.name);
            Assert.Equal("Out of ammo", notifications.NotificationStaticText.text);
            Assert.True(notifications.gameObject.activeSelf);
            game.Run("wait 1.6");
            Assert.False(notifications.gameObject.activeSelf);
        }
    }

    [Fact]
    public void CharactersInABushAreNotAimedAtAndTreesFadeForThePlayer()
    {
        // A single bot keeps other characters out of the bush and tree checks.
        using (var game = Round(root => TestGame.Find<Values>(root).AiCount = 1))
        {
            var player = game.Player;
            var trees = game.Find<MapGenerator>().TreeContainer;
            // The bush is the first circle collider under the tree container tagged Hiding.
            var bush = trees.GetComponentsInChildren<CircleCollider2D>().First(c => c.CompareTag("Hiding"));
            // With the player 4 units right of the bush and the bot at its centre, the bot hides,
            // so its target marker and the player's pointer both go fully transparent.
            TestGame.Place(player, (Vector2)bush.transform.position + new Vector2(4f, 0f));
            var bot = Bot();
            TestGame.Place(bot, bush.transform.position);
            game.Run("wait 0.2");
            Assert.True(bot.Hiding);
            Assert.Equal(0f, ((AICharacter)bot).TargetPoint.color.a);
            Assert.Equal(0f, player.GetComponentInChildren<CharacterDetector>().PointerSprite.color.a);
            // 7 units out of the bush the bot is seen again and its marker is opaque.
            TestGame.Place(bot, (Vector2)bush.transform.position + new Vector2(7f, 0f));
            game.Run("wait 0.2");
            Assert.False(bot.Hiding);
            Assert.Equal(1f, ((AICharacter)bot).TargetPoint.color.a);

            // Nor does a bot go for the player hidden in the bush.
            TestGame.Place(player, bush.transform.position);
            TestGame.Place(bot, (Vector2)bush.transform.position + new Vector2(3f, 0f));
            game.Run("wait 0.2");
            // Health is read after a 0.2 s settle and must not change over the next 0.5 s, though
            // the bot is only 3 units away.
            int health = player.Health;
            game.Run("wait 0.5");
            Assert.Equal(health, player.Health);
            TestGame.Place(bot, player.position + new Vector2(0f, 100f)); // away from the player's walk

            // A SmallTree fades to about 0.5 alpha (compared to one decimal place) while the
            // player stands on it, and walking right for 1 s then waiting 1.5 s restores it to
            // about 1.
            var tree = trees.Cast<Transform>().First(t => t.CompareTag("SmallTree")).GetComponent<SpriteRenderer>();
            TestGame.Place(player, tree.transform.position);
            game.Run("wait 1.5");
            Assert.Equal(0.5f, tree.color.a, 1);
            game.Run("stick 1 0", "wait 1", "stick 0 0", "wait 1.5");
            Assert.Equal(1f, tree.color.a, 1);
        }
    }

    [Fact]
    public void TheScreenshotButtonShowsAShotAndTheRoundsEndShotWithTheScoreboardIsSharedThenTheMenu()
    {
        // One frail bot: the round ends at the first death, and the bot striking the player on its
        // own makes it a defeat with the player ranked second.
        using (var game = Round(root =>
        {
            Frail(root);
            TestGame.Find<Values>(root).AiCount = 1;
        }))
        {
            var capture = CaptureScreenshot.instance;
            // The manual shot is stored on CaptureScreenshot, and the same texture object is shown
            // on the game screen.
            game.Run("tap takeScreenshot", "wait 0.1");
            Assert.NotNull(capture.ScreenshotTexture);
            Assert.Same(capture.ScreenshotTexture, GameScreen.Instance.screenshotImage.texture);

            // The bot strikes by itself: a defeat, ranked second.
            Facing(game, 2.5f);
            game.Run("wait 2.5");
            Assert.Equal(UIScreenType.Result, game.Screen);
            Assert.Equal("#2", ScreenshotScoreboard.Instance.rankText.text);
            // Closing the result opens the share screen with the shot that has the scoreboard in
            // it; sharing must hand over that same texture, once.
            game.Run("tap Close");
            Assert.Equal(UIScreenType.Screenshot, game.Screen);
            var shot = capture.ScreenshotWithScoreboardTexture;
            Assert.NotNull(shot);
            Assert.Same(shot, game.Find<ShareScreenshotScreen>().screenshotImage.texture);
            game.Run("tap shareButton");
            Assert.Same(shot, UM_ShareUtility.Shares.Single().Texture);
            game.Run("tap closeButton");
            Assert.Equal(UIScreenType.Menu, game.Screen);
        }
    }

    [Fact]
    public void OnlyADeathInTheLastDuelTakesTheScreenshotByItself()
    {
        using (var game = Round(root =>
        {
            Frail(root);
            // Two frail bots: the first kill leaves the player and one bot in a duel, and only the
            // death inside that duel may take the screenshot.
            TestGame.Find<Values>(root).AiCount = 2;
        }))
        {
            game.Player.AddHealth(20); // outlives the bots' blows back
            Facing(game, 2.5f, 1);
            game.Run("tap AttackButton", "wait 0.5");
            // After the first kill neither the flag nor the texture is set.
            Assert.False(GameManager.Instance.screenshotTaken);
            Assert.Null(CaptureScreenshot.instance.ScreenshotTexture);
            Facing(game, 2.5f, 2);
            game.Run("tap AttackButton", "wait 0.2");
            Assert.True(GameManager.Instance.screenshotTaken);
            Assert.NotNull(CaptureScreenshot.instance.ScreenshotTexture);
        }
    }

    [Fact]
    public void ASecondWeaponGoesToTheInventorySwitchesReplacesTheHeldOneAndTakesOverWhenItEmpties()
    {
        // Magazines of 1 empty each weapon after one shot, which drives the inventory hand-over
        // below.
        using (var game = Round(root => Ammo(root, 1)))
        {
            var player = game.Player;
            StandOn(game, IdleWeapon(game, RangeWeaponType.MiniGun));
            // A second range weapon goes to the inventory while one is held, and SecondaryButton
            // swaps the two.
            StandOn(game, IdleWeapon(game, RangeWeaponType.Laser));
            Assert.Equal(RangeWeaponType.MiniGun, player.rangeWeapon.Weapon.Data.type);
            Assert.Equal(RangeWeaponType.Laser, player.Inventory.type);
            game.Run("tap SecondaryButton");
            Assert.Equal(RangeWeaponType.Laser, player.rangeWeapon.Weapon.Data.type);
            Assert.Equal(RangeWeaponType.MiniGun, player.Inventory.type);
            // A third pick-up replaces the held Laser and leaves the inventory alone.
            StandOn(game, IdleWeapon(game, RangeWeaponType.Flame));
            Assert.Equal(RangeWeaponType.Flame, player.rangeWeapon.Weapon.Data.type);
            Assert.Equal(RangeWeaponType.MiniGun, player.Inventory.type);

            // The Flame's single shot empties it; the MiniGun comes out of the inventory and the
            // inventory is cleared.
            game.Run("tap AttackButton", "wait 0.3");
            Assert.Equal(RangeWeaponType.MiniGun, player.rangeWeapon.Weapon.Data.type);
            Assert.Null(player.Inventory);
            // With an empty inventory SecondaryButton switches to melee; a second tap switches
            // back to the MiniGun, whose one shot empties it, leaving melee with no range weapon.
            game.Run("tap SecondaryButton");
            Assert.Equal(WeaponMode.Melee, player.Mode);
            game.Run("tap SecondaryButton", "tap AttackButton", "wait 0.3");
            Assert.Equal(WeaponMode.Melee, player.Mode);
            Assert.Null(player.rangeWeapon.Weapon);
        }
    }

    [Fact]
    public void BulletsDoLessDamageFarAway()
    {
        // One bot, that walks straight at the middle of a closed area, where the player stands (no border damage).
        using (var game = Round(root =>
        {
            // Magazines of 9 let the Triple fire twice without emptying; the zero closing values
            // keep the area around the origin open and harmless.
            Ammo(root, 9);
            var values = TestGame.Find<Values>(root);
            values.AiCount = 1;
            values.MinLivingAreaSize = values.LivingAreaClosingTime = values.OutsideDamage = 0;
        }))
        {
            StandOn(game, IdleWeapon(game, RangeWeaponType.Triple));
            TestGame.Place(game.Player, Vector2.zero);
            var bot = Facing(game, 6f);
            game.Run("tap AttackButton", "wait 0.7");
            // Damage is the fall from 1000 per volley: health 960 after the first gives near = 40,
            // and 935 after the second gives far = 1000 - 40 - 935 = 25.
            int near = 1000 - bot.Health;
            // The second volley is at the same bot, placed again 26 units ahead of the player.
            Facing(game, 26f);
            game.Run("tap AttackButton", "wait 0.7");
            int far = 1000 - near - bot.Health;
            Assert.True(near > far, near + " near, " + far + " far");
            // Far damage must still be at least 21: weaker at range, but the shots still land.
            Assert.True(far >= 3 * 7, far + " far");
        }
    }

    [Fact]
    public void ABulletHurtsOneOfTwoCharactersItTouchesAtOnce()
    {
        using (var game = Round(root =>
        {
            // One bullet only; both bots share one spot 6 units ahead.
            Ammo(root, 1);
            TestGame.Find<GameManager>(root).MeleeWeapons[0].damage = 0; // only the bullet hurts
        }))
        {
            StandOn(game, IdleWeapon(game, RangeWeaponType.MiniGun));
            var bots = new[] { Facing(game, 6f, 1), Facing(game, 6f, 2) };
            game.Run("tap AttackButton", "wait 0.3");
            // Exactly one of the two loses health, so the bullet is spent on the first character
            // it touches.
            Assert.Single(bots, b => b.Health < 1000);
        }
    }

    [Fact]
    public void ShieldTakesItsShareOfABlowAndRegenHealsEverySecond()
    {
        // From a start health of 50, the shielded player is expected to lose 7 to the blow (to
        // 43), and 1.1 s of regen to add 5 (to 48).
        using (var game = Round(root => TestGame.Find<Values>(root).CharacterHealth = 50))
        {
            var player = game.Player;
            StandOn(game, PowerUpBox(game, PowerUpType.Shield));
            game.Run("tap SecondaryButton");
            // Attack is called on the bot directly, so the blow lands without waiting for the bot
            // to strike by itself.
            Facing(game, 2.5f).Attack();
            game.Run("wait 0.2");
            Assert.Equal(50 - 7, player.Health);
            StandOn(game, PowerUpBox(game, PowerUpType.HealthRegen));
            game.Run("tap SecondaryButton", "wait 1.1");
            Assert.Equal(50 - 7 + 5, player.Health);
        }
    }

    [Fact]
    public void RunningIntoAnOncomingCharacterPushesThePlayerBackOnlyWithARangeWeapon()
    {
        using (var game = Round())
        {
            // The first pass holds the MiniGun; the SecondaryButton tap at the end of each pass
            // switches to melee for the second.
            var player = game.Player;
            StandOn(game, IdleWeapon(game, RangeWeaponType.MiniGun));
            foreach (var pushed in new[] { true, false })
            {
                Vector2 start = player.position;
                var bot = Bot();
                TestGame.Place(bot, start + new Vector2(6f, 0f)); // it walks into the player
                game.Run("stick 1 0", "wait 0.7", "stick 0 0");
                // Pushed back means the player, walking right for 0.7 s toward the bot, ends less
                // than 2 units right of where it started.
                Assert.Equal(pushed, player.position.x < start.x + 2f);
                game.Run("tap SecondaryButton");
            }
        }
    }
}
