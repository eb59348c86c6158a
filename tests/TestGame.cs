// Test helper: a fresh game for each test, as a new launch would be — empty PlayerPrefs, the stand-ins' records
// cleared, the scene built as the start builds it — driven through the start's own host commands.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Firebase.Analytics;
using FyberPlugin;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestGame : IDisposable
{
    public readonly List<string> Output = new List<string>();
    public readonly GameObject Root;

    /// <summary>A new launch; keepPrefs keeps the store of the launch before (a second run).</summary>
    public TestGame(Action<GameObject> configure = null, bool keepPrefs = false, int seed = 1)
    {
        // Reset first so nothing from the previous test's engine state leaks in.
        Engine.Reset();
        if (!keepPrefs)
            PlayerPrefs.UseStore(null);
        // A fixed seed keeps random placement the same from run to run.
        UnityEngine.Random.InitState(seed);
        // Clearing every record lets assertions like Single or Equal see only this test's calls.
        FyberStandIn.Reset();
        FirebaseAnalytics.Clear();
        FB.Clear();
        GameAnalytics.Clear();
        UM_ShareUtility.Clear();
        Application.OpenedURLs.Clear();
        Social.LeaderboardShown = 0;
        WebStandIn.Server = null;
        WebStandIn.Requests.Clear();
        Input.SetTouches();

        // Set before the build so output from the start is captured too.
        Host.Output = Output.Add;
        Root = Scene.Build(configure);
        // One frame runs the start's logic, e.g. Congrats shown at launch.
        Host.Frame();
    }

    public static T Find<T>(GameObject root) where T : Component
    {
        // Includes inactive objects, so hidden popups and screens are found before they are shown.
        return root.GetComponentInChildren<T>(true);
    }

    public T Find<T>() where T : Component
    {
        return Find<T>(Root);
    }

    /// <summary>Runs the start's commands, one a line as a player would type them.</summary>
    public void Run(params string[] commands)
    {
        foreach (var command in commands)
            Host.Run(command);
    }

    public UIScreenType Screen
    {
        get { return UIScreenController.Instance.CurrentScreenType; }
    }

    public PlayerCharacter Player
    {
        get { return GameManager.Instance.playerCharacter; }
    }

    /// <summary>From the menu into a round (the tutorial already shown).</summary>
    public void StartRound()
    {
        Run("tap playButton", "wait 0.5");
        Assert.Equal(UIScreenType.Game, Screen);
    }

    /// <summary>Puts a character's body somewhere (test arrangement).</summary>
    public static void Place(Character c, Vector2 position)
    {
        c.position = position;
        c.uiContainer.position = position;
    }

    public void Dispose()
    {
        // Any engine exception fails the test; if this assert throws, the next constructor still
        // resets.
        Assert.Empty(Engine.Exceptions);
        Engine.Reset();
    }
}
