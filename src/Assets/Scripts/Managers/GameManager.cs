/*
 * Drives a round: StartGame stores the mode and shows the loading screen, and the map generator's
 * callback activates and places every character, opens the game screen and raises OnGameStart.
 * During the round, Update shrinks the living square, recounts living characters, and ends the
 * round when the player dies or is the last one left. Ending stores rank, kills and time in
 * ScoreManager and raises OnGameEnd. isGameStarted gates character control, isRoundRunning stops
 * Update's checks after EndRound, and FinishGame clears both and deactivates the characters.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Runs a round: map, characters, closing area, alive and kill counts, end of the round and the scores.
/// </summary>
public class GameManager : MonoBehaviour
{
    public delegate void GameAction();
    public static event GameAction OnGameStart;
    public static event GameAction OnGameEnd;

    private static GameManager instance;
    public static GameManager Instance { get { return instance; } }

    public PlayerCharacter playerCharacter;
    //The player and the bots, siblings under one container
    public Character[] characters;
    public string[] botNames;

    //Definitions indexed by MeleeWeaponType / RangeWeaponType
    public MeleeWeaponData[] MeleeWeapons;
    public RangeWeaponData[] RangeWeapons;

    public ClosingArea closingArea;
    public GameObject confetti;

    [HideInInspector]
    public bool screenshotTaken;
    [HideInInspector]
    public bool isGameStarted;

    #region Fields...

    /* =============================================================================== */

    private GameMode mode;
    private int playerCount;
    private float currentLivingAreaSize;
    private float gameStartTime;
    private bool isRoundRunning;

    /// <summary>
    /// Buffer reused by every SetLivingArea call instead of allocating new corners each frame.
    /// </summary>
    private Vector3[] innerCorners = new Vector3[4];

    /// <summary>
    /// A point is free when no listed collider lies within this radius; after spawnTries misses,
    /// the last random point is used anyway.
    /// </summary>
    private const float spawnRadius = 3f;
    private const int spawnTries = 30;

    /* =============================================================================== */

    #endregion

    #region Properties...

    public GameMode Mode => mode;

    //Characters alive
    public int PlayerCount
    {
        get { return playerCount; }
        private set { playerCount = value; }
    }

    //Half-width of the living square
    public float CurrentLivingAreaSize
    {
        get { return currentLivingAreaSize; }
        private set { currentLivingAreaSize = value; }
    }

    /// <summary>
    /// Counts PowerUpType names, 5 for the kinds listed.
    /// </summary>
    public int PowerUpCount => Enum.GetNames(typeof(PowerUpType)).Length;

    #endregion

    private void Awake()
    {
        instance = this;
        // Reads Values.Instance, so the Awake of Values must already have run.
        CurrentLivingAreaSize = Values.Instance.MapSize;
    }

    /// <summary>
    /// Starts a round: loading screen, map, then the characters, the game screen and the camera.
    /// </summary>
    public void StartGame(GameMode mode, bool stronger, SkinSprites skin = null)
    {
        this.mode = mode;
        // Both flags stay off until OnMapCreated finishes, so characters and Update stay idle
        // while loading.
        isGameStarted = false;
        isRoundRunning = false;
        PlayerCount = characters.Length;

        UIScreenController.Instance.OpenLoadingScreen();

        MapGenerator.Instance.CreateMap(() => OnMapCreated(stronger, skin));
    }

    private void OnMapCreated(bool stronger, SkinSprites skin)
    {
        SetLivingArea(Values.Instance.MapSize);

        //Characters are activated here, right before their Initialize: a character left alive by the
        //last round must not run its Update (area damage, last-alive die process) before it is reset.
        int botIndex = 0;
        for (int i = 0; i < characters.Length; i++)
        {
            Character character = characters[i];
            character.gameObject.SetActive(true);

            Vector2 position = GetFreePosition();
            if (character == playerCharacter)
            {
                character.Initialize(position, Values.Instance.PlayerName, skin != null ? skin : SkinStoreManager.Instance.GetSelectedSkin());
            }
            else
            {
                // Bot names cycle: with 4 names the fifth bot reuses the first.
                character.Initialize(position, botNames[botIndex % botNames.Length], SkinStoreManager.Instance.GetRandomSkin());
                botIndex++;
            }
        }

        if (stronger)
        {
            // Random.Range on ints excludes the upper bound, so this gives 0 to 4 for the five
            // range types.
            playerCharacter.SetRangeWeapon(UnityEngine.Random.Range(0, Enum.GetNames(typeof(RangeWeaponType)).Length));
            playerCharacter.EquipRangeWeapon();
        }

        PlayerCount = characters.Length;
        screenshotTaken = false;
        gameStartTime = Time.time;

        UpdateDailyPlay();

        UIScreenController.Instance.OpenGameScreen();
        GameScreen.Instance.SetAreaIndicatorPergentage(100f);
        GameScreen.Instance.SetAliveCount(PlayerCount);
        GameScreen.Instance.SetKillCount(playerCharacter.KillCount);

        FollowingCamera.Instance.SetTarget(playerCharacter.rigidbody.gameObject);
        CameraShake.Instance.PlayerPosition = playerCharacter.rigidbody.transform;

        // The flags are set last and OnGameStart fires after them, so listeners and Update see a
        // fully set round.
        isRoundRunning = true;
        isGameStarted = true;

        if (OnGameStart != null)
        {
            OnGameStart();
        }
    }

    private void Update()
    {
        if (!isGameStarted || !isRoundRunning)
        {
            return;
        }

        //The living area closes over time
        float t = Values.Instance.LivingAreaClosingTime > 0f ? (Time.time - gameStartTime) / Values.Instance.LivingAreaClosingTime : 1f;
        // Lerp clamps t to 0..1, so after the closing time the half-width stays at
        // MinLivingAreaSize. A closing time of 0 or less gives t = 1 and closes the area at once.
        SetLivingArea(Mathf.Lerp(Values.Instance.MapSize, Values.Instance.MinLivingAreaSize, t));

        int alive = 0;
        for (int i = 0; i < characters.Length; i++)
        {
            if (characters[i].IsAlive)
            {
                alive++;
            }
        }
        PlayerCount = alive;

        GameScreen.Instance.SetAliveCount(PlayerCount);
        GameScreen.Instance.SetKillCount(playerCharacter.KillCount);

        if (!playerCharacter.IsAlive)
        {
            // A dead player ranks just below those alive: with 3 alive, rank 4. This is checked
            // first, so if the player dies leaving one alive, the rank is 2.
            EndRound(PlayerCount + 1);
        }
        else if (PlayerCount == 1)
        {
            EndRound(1);
        }
    }

    private void EndRound(int rank)
    {
        // Cleared first so Update stops checking and EndRound runs once per round; isGameStarted
        // stays on until FinishGame.
        isRoundRunning = false;

        // Survive time rounds up, so 12.2 s is stored as 13.
        ScoreManager.LastRank = rank;
        ScoreManager.LastKill = playerCharacter.KillCount;
        //Whole seconds, a started second counted
        ScoreManager.LastSurviveTime = Mathf.Ceil(Time.time - gameStartTime);

        if (OnGameEnd != null)
        {
            OnGameEnd();
        }

        GameScreen.Instance.EndGame();
    }

    private void SetLivingArea(float size)
    {
        CurrentLivingAreaSize = size;

        //Same corner order as ClosingArea.Generate's outers
        innerCorners[0] = new Vector3(-size, -size);
        innerCorners[1] = new Vector3(size, -size);
        innerCorners[2] = new Vector3(-size, size);
        innerCorners[3] = new Vector3(size, size);
        // Called every frame during a round, so the closing area follows the shrinking size.
        closingArea.SetInnerSize(innerCorners);

        if (GameScreen.Instance != null)
        {
            // The area is shown as a percent of the full map, so a half-width of 52.5 out of 100
            // shows 52.5. It is skipped while no GameScreen exists.
            GameScreen.Instance.SetAreaIndicatorPergentage(size / Values.Instance.MapSize * 100f);
        }
    }

    public bool IsPositionInsideOfArea(Vector2 pos)
    {
        // Square centred on the origin, inclusive at its edges.
        return Mathf.Abs(pos.x) <= CurrentLivingAreaSize && Mathf.Abs(pos.y) <= CurrentLivingAreaSize;
    }

    /// <summary>
    /// A random point inside the map, margin away from its edge.
    /// </summary>
    public Vector2 GetRandomPosition(float margin)
    {
        // Clamped at 0, so a margin of MapSize or more always gives the origin. AICharacter passes
        // MapSize minus the current half-width, which keeps bots' points inside the living square.
        float limit = Mathf.Max(Values.Instance.MapSize - margin, 0f);
        return new Vector2(UnityEngine.Random.Range(-limit, limit), UnityEngine.Random.Range(-limit, limit));
    }

    //A random position clear of walls, boxes, trees and the characters already placed
    private Vector2 GetFreePosition()
    {
        int mask = 1 << GameLayers.Wall.Value | 1 << GameLayers.Box.Value | 1 << GameLayers.Tree.Value | 1 << GameLayers.Character.Value | 1 << GameLayers.HitBox.Value | 1 << GameLayers.Weapon.Value;
        Vector2 position = GetRandomPosition(8.0f);
        for (int i = 0; i < spawnTries; i++)
        {
            if (Physics2D.OverlapCircle(position, spawnRadius, mask) == null)
            {
                break;
            }
            position = GetRandomPosition(8.0f);
        }
        return position;
    }

    //Daily play streak: same day unchanged, the day after +1, otherwise back to 1
    private void UpdateDailyPlay()
    {
        // The invariant culture keeps the stored date text the same under any device locale.
        string today = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        string last = SkinStoreManager.LastDailyPlayDate;

        if (last == today)
        {
            return;
        }

        if (last == yesterday)
        {
            SkinStoreManager.ConsecutiveDailyPlay++;
        }
        else
        {
            SkinStoreManager.ConsecutiveDailyPlay = 1;
        }
        SkinStoreManager.LastDailyPlayDate = today;
    }

    public MeleeWeaponData GetMeleeWeapon(MeleeWeaponType type)
    {
        // Builds a new data object from the entry at the enum's index.
        return new MeleeWeaponData(MeleeWeapons[(int)type]);
    }

    public RangeWeaponData GetRangeWeapon(RangeWeaponType type)
    {
        return new RangeWeaponData(RangeWeapons[(int)type]);
    }

    /// <summary>
    /// Adds the last round to the totals and sends the analytics dimensions.
    /// </summary>
    public void UpdateScoreData()
    {
        ScoreManager.TotalKillCount += ScoreManager.LastKill;
        // Only a first place adds a victory. Kills and time are added on every call, so two calls
        // for one round count that round twice.
        if (ScoreManager.LastRank == 1)
        {
            ScoreManager.TotalVictories += 1;
        }
        ScoreManager.TotalPlayTime += ScoreManager.LastSurviveTime;

        AnalyticManager.SetGameAnalyticCustomDimension01(ScoreManager.TotalKillCount);
        AnalyticManager.SetGameAnalyticCustomDimension02(ScoreManager.TotalVictories);
        // Play time is sent in whole minutes, so 150 s gives 2.
        AnalyticManager.SetGameAnalyticCustomDimension03((int)(ScoreManager.TotalPlayTime / 60f));
    }

    public void ShowResult()
    {
        UIScreenController.Instance.OpenResultScreen();
    }

    public void FinishGame()
    {
        isGameStarted = false;
        isRoundRunning = false;

        for (int i = 0; i < characters.Length; i++)
        {
            // Characters stay inactive until the next OnMapCreated activates them.
            characters[i].gameObject.SetActive(false);
        }

        UIScreenController.Instance.OpenMenuScreen();
    }

    public void FireConfetti()
    {
        confetti.SetActive(true);
    }

    public void ResetConfetti()
    {
        confetti.SetActive(false);
    }
}
