/*
 * Scene-wide singleton of tuning numbers edited in the inspector and read through Instance. Awake
 * only publishes the instance, so any code that reads Instance before this Awake runs gets null.
 * It also wraps the stored player name and a screen-to-canvas scale factor.
 */
using UnityEngine;

/// <summary>
/// The game's settings. Wakes before every other behaviour: pools and the map warm from it.
/// </summary>
public class Values : MonoBehaviour
{
    private static Values instance;
    public static Values Instance { get { return instance; } }

    public RectTransform uiCanvasRect;

    [Header("Characters")]
    public int AiCount = 9;
    public int CharacterHealth = 100;
    public int MaxCharacterHealth = 100;
    public float CharacterSpeed = 10f;
    public float CharacterMass = 10f;
    public float CharacterDetectionRange = 20f;
    public float PushBackForce = 3f;

    [Header("Boost")]
    public float SpeedBoostDuration = 3f;
    public float SpeedBoostMultiplier = 1.5f;
    public float ReachMaximumBoostTime = 0.5f;

    [Header("Hits")]
    public float HitSlowDownDuration = 0.3f;
    public float HitSlowDownMultiplier = 0.7f;
    public int OutsideDamage = 10;

    [Header("Power-ups and boxes")]
    public int HealthRegenAmount = 5;
    public float HealthRegenRate = 1f;
    public float SpeedUpAmount = 1.15f;
    public float ShieldProtectionPergentage = 25f;
    public float MaskProtectionPergentage = 40f;
    public int HealthBoxAmount = 40;

    [Header("Map")]
    public float MapSize = 100f;
    public float GridSize = 400f;
    public float MinLivingAreaSize = 5f;
    public float LivingAreaClosingTime = 150f;
    public float InitialCameraSize = 20f;

    [Header("Placed objects")]
    public int YellowTreeCount = 8;
    public int GreenTreeCount = 8;
    public int BlueTreeCount = 8;
    public int HealthBoxCount = 6;
    public int AmmoBoxCount = 6;
    public int WallCount = 4;
    public int Wall1Count = 2;
    public int Wall2Count = 2;
    public int Wall3Count = 2;
    public int Wall4Count = 2;
    public int RockCount = 6;
    public int MeleeWeaponCount = 6;

    [Header("Pooled objects")]
    public int BulletCount = 100;
    public int LaserCount = 3;
    public int LaserBeamCount = 20;
    public int FlameCount = 3;
    public int MiniGunCount = 3;
    public int ShotGunCount = 3;
    public int TripleCount = 3;
    public int PowerupBoxCount = 20;
    public int BloodCount = 40;

    //Kept across runs, edited by the menu's name field
    public string PlayerName
    {
        // Falls back to "Player" until a name is stored.
        get { return PlayerPrefs.GetString("PlayerName", "Player"); }
        set { PlayerPrefs.SetString("PlayerName", value); }
    }

    //Screen pixels to canvas units
    public float CanvasScale
    {
        // Canvas width over screen width: a 1080-unit canvas on a 540-pixel screen gives 2 units
        // per pixel.
        get { return uiCanvasRect.sizeDelta.x / Screen.width; }
    }

    private void Awake()
    {
        instance = this;
    }
}
