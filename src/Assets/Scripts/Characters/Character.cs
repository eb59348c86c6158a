/*
 * Runs each game character: its health, speed, weapons, power-ups, auto-aim, collectibles and
 * death sequence. Initialize resets every field for a new round. Update then drives each living
 * character once per frame: area damage, regeneration, boost, speed, movement, rotation,
 * empty-weapon handling and target selection. GetHit and GetPowerUp change the stats that SetSpeed
 * and the Health setter read. Any drop of Health to zero, and being the last character left, start
 * the DieProcess coroutine, which removes the character through Die. The Health setter, Update and
 * DieProcess share isDieProcessBegun so that this sequence runs only once at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Character : MonoBehaviour
{
    public Rigidbody2D rigidbody;
    public Collider2D collider;
    public HitBox hitBox;

    public Transform uiContainer;

    public SpriteRenderer healthBar;
    public TextMesh nameText;
    public TextMesh healthAnimText;
    public TextMesh powerUpText;

    public RangeWeaponHolder rangeWeapon;
    public MeleeWeaponHolder meleeWeapon;

    public SpriteRenderer[] CharacterParts;

    public Animator CharacterAnimator;

    #region Fields...

    /* =============================================================================== */

    private float aimRange;
    private int index;
    private bool isAlive;
    private int health;
    private float speed;
    private float speedMultiplier;
    private float mass;
    private bool healthRegenEnabled;
    private int healthRegen;
    private float shieldProtectionPergentage;
    private float maskProtectionPergentage;

    protected Vector2 moveDirection;
    protected Vector2 rotationDirection;

    protected WeaponMode mode;

    protected Transform collectible;
    protected CollectibleType collectibleType;

    private bool hiding;

    private float boostEnabledTime;
    private bool boostEnabled;
    private float boostDuration;
    private float hitTime;
    private int killCount;

    /// <summary>
    /// Holds up to four overlap results from AutoAim, so at most four hit boxes are looked at per
    /// frame.
    /// </summary>
    private Collider2D[] hits = new Collider2D[4];
    private List<PowerUpType> powerUpList;

    private bool isHitted;
    private float lastRegenTime;

    /// <summary>
    /// Cached wait of 0.1 s, reused so each damage flash does not allocate a new wait object.
    /// </summary>
    private WaitForSeconds wfs = new WaitForSeconds(0.1f);
    //Use in CharacterDamageColorChange() for temporary damage effect on gameobject

    private Color damagedColor = new Color(1f, 0.5725f, 0.5725f, 0.7f);
    //Use in CharacterDamageColorChange() for passing target color

    private float checkPosition;

    private Transform closestSmallTree;

    private WaitForSeconds dieDelay = new WaitForSeconds(1);
    //Use for delay for playing die animation.

    private bool isLerpRotationInterrupted;
    protected bool isLerpActive;
    private Coroutine lerpRotationRoutine;

    protected Character _target;
    private int enemyCount;

    protected bool isAutoAimActive;
    private bool isColorChanged;

    /// <summary>
    /// Set while DieProcess runs; the Health setter and Update check it so that a second DieProcess
    /// is not started.
    /// </summary>
    public bool isDieProcessBegun;

    /* =============================================================================== */

    #endregion

    #region Properties...

    public float AimRange => aimRange;

    //Character Index
    public int Index => index;

    //Character Alive State
    public bool IsAlive => isAlive;

    //Character Health Management
    public int Health
    {
        get { return health; }
        protected set
        {
            // Values are clamped to the range 0..MaxCharacterHealth; reaching zero starts the die
            // sequence once.
            if (value > Values.Instance.MaxCharacterHealth)
            {
                health = Values.Instance.MaxCharacterHealth;
            }
            else if (value <= 0)
            {
                health = 0;
                if (!isDieProcessBegun)
                {
                    StartCoroutine(DieProcess());
                }
            }
            else
            {
                health = value;
            }

            // Bar width is 4.5 * health / max + 0.5, clamped to 1..5; with max 100, a health of 50
            // gives 2.75, full health gives 5, and zero gives 0.5, which is raised to 1.
            healthBar.size = new Vector2(Mathf.Clamp(4.5f * health / Values.Instance.MaxCharacterHealth + 0.5f, 1, 5), 1);
        }
    }

    //Character Speed
    public float Speed => speed;

    public float SpeedMultiplier
    {
        get { return speedMultiplier; }
        private set { speedMultiplier = value; }
    }

    //Character Mass
    public float Mass => mass;

    //Character Move Direction
    public virtual Vector2 MoveDirection
    {
        get { return moveDirection; }
        set
        {
            // The stored direction is unit length or zero, so Move's velocity magnitude equals
            // Speed.
            value.Normalize();
            moveDirection = value;

            if (moveDirection != Utilities.v2_zero)
            {
            }
        }
    }

    //Character Rotate Direction
    public virtual Vector2 RotationDirection
    {
        get { return rotationDirection; }
        set { rotationDirection = value; }
    }

    //Get character rigidbody position
    public Vector2 position
    {
        get { return rigidbody.position; }
        set { rigidbody.position = value; }
    }

    //Character Weapon Mode Manipulation
    public virtual WeaponMode Mode
    {
        get { return mode; }
        protected set { mode = value; }
    }

    //Character Collectibles
    public Transform Collectible => collectible;

    public CollectibleType CollectibleType => collectibleType;

    //Character hide behind the big tree
    public bool Hiding
    {
        get { return hiding; }
        set
        {
            hiding = value;
            if (value)
            {
                // Hiding switches boost off.
                BoostEnabled = false;
            }
        }
    }

    //SpeedBoost
    public bool BoostEnabled
    {
        get { return boostEnabled; }
        set
        {
            // The start time is recorded only on a false-to-true change, so SetSpeed's boost ramp
            // counts from the moment boost was turned on, not from the last assignment.
            if (value != boostEnabled && value)
            {
                boostEnabledTime = Time.time;
            }

            boostEnabled = value;
        }
    }

    public virtual float BoostDuration
    {
        get { return boostDuration; }
        set
        {
            boostDuration = value;
            // An exhausted boost turns itself off, and the duration is pinned at zero so it cannot
            // go negative.
            if (boostDuration <= 0)
            {
                BoostEnabled = false;
                boostDuration = 0;
            }
        }
    }

    //Property for character shots
    public bool wasItShot => hitTime + Values.Instance.HitSlowDownDuration > Time.time;

    public virtual int KillCount
    {
        get { return killCount; }
        set { killCount = value; }
    }


    #endregion

    /// <summary>
    /// [Unity_Function]Character gameobject deactivation
    ///-> Set character gameobject local scale to (0.5f, 0.5f, 0.5f)
    ///-> Set CharacterAnimator isPlaying boolean value to false
    ///-> Set isDieProcessBegun boolean variable false
    /// </summary>
    private void OnDisable()
    {
        // Resets the same scale, animator flag and die flag as the end of DieProcess, in case the
        // object is disabled while that coroutine is stopped halfway.
        rigidbody.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        CharacterAnimator.SetBool("isPlaying", false);
        isDieProcessBegun = false;
    }

    /// <summary>
    /// [Unity_Function] ->Set layer asset and sorting values for character components
    ///-> Get character's index in the GameManager character gameobject array
    ///-> Create character power up type list
    /// </summary>
    protected virtual void Awake()
    {
        // Sorting orders 8, 9 and 10 stack the name, health animation text and power-up count in
        // that order, with the power-up count drawn on top.
        nameText.GetComponent<Renderer>().sortingLayerName = "Character";
        nameText.GetComponent<Renderer>().sortingOrder = 8;

        healthAnimText.GetComponent<Renderer>().sortingLayerName = "Character";
        healthAnimText.GetComponent<Renderer>().sortingOrder = 9;

        powerUpText.GetComponent<Renderer>().sortingLayerName = "Character";
        powerUpText.GetComponent<Renderer>().sortingOrder = 10;

        // Sibling index serves as the character's identity; Update compares it to skip targeting a
        // character with the same index.
        index = transform.GetSiblingIndex();

        powerUpList = new List<PowerUpType>();
    }

    /// <summary>
    /// Initialize character
    /// </summary>
    /// <param name="pos"></param> Start position
    /// <param name="name"></param> Character name
    public virtual void Initialize(Vector3 pos, string name, SkinSprites skinSprites)
    {
        isAlive = true;
        uiContainer.gameObject.SetActive(true);
        rigidbody.simulated = true;

        #region Field Initialization

        // Base mass that SetSpeed divides by; the weapon masses are added on top of it.
        mass = Values.Instance.CharacterMass;

        powerUpList.Clear();
        rigidbody.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        SetSkin(skinSprites);
        // Assigned through the setter so the health bar is resized and the value is clamped to the
        // maximum.
        Health = Values.Instance.CharacterHealth;

        healthRegenEnabled = false;
        healthRegen = 0;

        speed = Values.Instance.CharacterSpeed;
        SpeedMultiplier = 1f;

        // Boost is switched off before the duration is refilled, so the BoostDuration setter
        // starts from an inactive state.
        BoostEnabled = false;
        BoostDuration = Values.Instance.SpeedBoostDuration;
        boostEnabledTime = 0f;

        shieldProtectionPergentage = 0f;
        maskProtectionPergentage = 0f;

        rangeWeapon.SpeedMultiplier = 1f;

        #endregion

        SetRotation(UnityEngine.Random.insideUnitCircle);
        // The character starts each round with no range weapon and fists as the melee weapon, in
        // melee mode.
        rangeWeapon.DropWeapon();

        SetMeleeWeapon(MeleeWeaponType.Fist);
        EquipMeleeWeapon();

        hitTime = 0;

        KillCount = 0;

        // The root stays at the origin, and the rigidbody and UI container are placed at the spawn
        // point, since the rigidbody's position is the one used as the character's position.
        transform.position = Utilities.v3_zero;
        rigidbody.transform.position = pos;
        uiContainer.position = pos;

        nameText.text = name;
        powerUpText.text = powerUpList.Count.ToString();

        // Called last because the speed depends on the mode and weapon set just above.
        SetSpeed();
    }

    private void SetSkin(SkinSprites SkinSprites)
    {
        for (int i = 0; i < CharacterParts.Length; i++)
        {
            // Sprite slots 0–3 take the hands sprite and slot 4 takes the skin sprite; the loop
            // stops there, so any later parts keep their sprites.
            if (i < 4)
            {
                CharacterParts[i].sprite = SkinSprites.hands;
            }
            else if (i == 4)
            {
                CharacterParts[i].sprite = SkinSprites.skin;
                break;
            }
        }
    }

    public void AddHealth(int amount)
    {
        Health += amount;
    }

    /// <summary>
    /// Damage from another character: only counts when the enemy is non-null and this character is
    /// alive. It spreads blood, flashes the sprites, applies shield reduction and, on a kill, sends
    /// notifications and credits the enemy.
    /// </summary>
    public virtual void GetHit(int amount, Character enemy)
    {
        if (enemy != null)
        {
            if (IsAlive)
            {
                hitTime = Time.time;
                isHitted = true;

                #region Blood Manipulation

                // One, two or three blood spreads by damage tier: 20 gives one, 50 gives two, 120
                // gives three, all aimed along the attacker's facing.
                if (amount < 30)
                {
                    BloodPool.Instance.SpreadBlood(rigidbody.position, enemy.rotationDirection);
                }
                else if (amount >= 30 && amount < 100)
                {
                    BloodPool.Instance.SpreadBlood(rigidbody.position, enemy.rotationDirection);
                    BloodPool.Instance.SpreadBlood(rigidbody.position, enemy.rotationDirection);
                }
                else if (amount >= 100)
                {
                    BloodPool.Instance.SpreadBlood(rigidbody.position, enemy.rotationDirection);
                    BloodPool.Instance.SpreadBlood(rigidbody.position, enemy.rotationDirection);
                    BloodPool.Instance.SpreadBlood(rigidbody.position, enemy.rotationDirection);
                }

                #endregion

                // Skipped while a flash is already running, so overlapping hits do not stack
                // coroutines.
                if (!isColorChanged)
                {
                    StartCoroutine(CharacterDamageColorChange());
                }

                // Shield reduces damage by its percentage and the result is truncated: 50 damage
                // with a 25% shield gives 37.5, which becomes 37.
                Health -= (int)(amount * (1 - (shieldProtectionPergentage / 100f)));

                // When Health reaches zero, the setter has already started DieProcess and run it
                // up to its first yield before this check.
                if (Health <= 0)
                {
                    if (enemy != null)
                    {
                        if (enemy == GameManager.Instance.playerCharacter)
                        {
                            NotificationSystem.Instance.PushNotification(NotificationType.Kill, nameText.text);
                        }
                        else if (this == GameManager.Instance.playerCharacter)
                        {
                            NotificationSystem.Instance.PushNotification(NotificationType.Die, enemy.nameText.text);
                        }

                        enemy.KillCount++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Damage with no attacker: gas damage is reduced by the mask percentage, other damage is
    /// applied in full. Update uses the gas path for out-of-area damage.
    /// </summary>
    public virtual void GetHit(int amount, bool fromGas)
    {
        if (fromGas)
        {
            Health -= (int)(amount * (1 - (maskProtectionPergentage / 100f)));
        }
        else
        {
            Health -= amount;
        }
    }

    public virtual void EquipRangeWeapon()
    {

        Mode = WeaponMode.Range;

        meleeWeapon.gameObject.SetActive(false);
        rangeWeapon.gameObject.SetActive(true);

        rangeWeapon.Equip();

        // Rigidbody mass is the base character mass plus the held weapon's mass, so heavier
        // weapons also change how the character reacts to physics pushes.
        rigidbody.mass = Values.Instance.CharacterMass + rangeWeapon.Weapon.Data.mass;
    }

    public virtual void EquipMeleeWeapon()
    {
        Mode = WeaponMode.Melee;

        rangeWeapon.gameObject.SetActive(false);
        meleeWeapon.gameObject.SetActive(true);

        meleeWeapon.Equip();

        rigidbody.mass = Values.Instance.CharacterMass + meleeWeapon.Data.mass;
    }

    public void SetRangeWeapon(RangeWeaponType rangeWeaponType)
    {
        rangeWeapon.SetWeapon(GameManager.Instance.GetRangeWeapon(rangeWeaponType));
    }

    public void SetRangeWeapon(int index)
    {
        // The int is cast straight to the enum; it must be a defined RangeWeaponType value.
        SetRangeWeapon((RangeWeaponType)index);
    }

    public void SetMeleeWeapon(MeleeWeaponType meleeWeaponType)
    {
        meleeWeapon.SetWeapon(GameManager.Instance.GetMeleeWeapon(meleeWeaponType));
    }

    public void SetMeleeWeapon(int index)
    {
        SetMeleeWeapon((MeleeWeaponType)index);
    }

    /// <summary>
    /// Builds speed from scratch every frame: the base speed is scaled by weapon weight, then by
    /// boost, power-up multiplier, hit slowdown and firing penalty. The result also sets the
    /// animator's playback rate.
    /// </summary>
    public void SetSpeed()
    {
        speed = Values.Instance.CharacterSpeed;

        // Weight scaling gives base * M / (M + w); with base 10, M 10 and a weapon mass of 5,
        // speed is 6.67. Range mode reads the range weapon's data, so a range weapon must be held.
        if (mode == WeaponMode.Range)
            speed /= ((Mass + rangeWeapon.Weapon.Data.mass) / Mass);
        else
            speed /= ((Mass + meleeWeapon.Data.mass) / Mass);

        if (BoostEnabled)
        {
            float t = 1f;

            // t ramps from 0 to 1 over ReachMaximumBoostTime after boost starts; a non-positive
            // ramp time gives the full boost at once.
            if (Values.Instance.ReachMaximumBoostTime > 0f)
            {
                t = (Time.time - boostEnabledTime) / Values.Instance.ReachMaximumBoostTime;
            }

            // Adds the boost in proportion to t: with SpeedBoostMultiplier 1.5 and t 0.5, speed
            // becomes 1.25 times its value.
            speed += (speed * (Values.Instance.SpeedBoostMultiplier - 1)) * (t > 1f ? 1f : t);
        }

        speed *= SpeedMultiplier;

        if (wasItShot)
            speed *= Values.Instance.HitSlowDownMultiplier;

        if (mode == WeaponMode.Range)
        {
            if (rangeWeapon.OnAction)
            {
                speed *= rangeWeapon.Weapon.Data.speedMultiplierOnFire;
            }
        }

        // Walk animation rate is 0.5 + speed / 10, so a speed of 5 plays at 1.0; it is forced to 0
        // when the rigidbody is not moving.
        CharacterAnimator.SetFloat("speedMultiplier", (0.5f + speed / 10f));

        if (rigidbody.velocity == Vector2.zero)
        {
            CharacterAnimator.SetFloat("speedMultiplier", 0.0f);
        }
    }

    public virtual void GetPowerUp(PowerUpType powerUpType)
    {
        // Every pickup is recorded, including stacked ones; DieProcess drops one bubble per entry.
        powerUpList.Add(powerUpType);
        powerUpText.text = powerUpList.Count.ToString();

        switch (powerUpType)
        {
            case PowerUpType.HealthRegen:
                healthRegenEnabled = true;
                // Regen amounts add up over pickups, and the first tick comes one HealthRegenRate
                // after pickup.
                healthRegen += Values.Instance.HealthRegenAmount;
                lastRegenTime = Time.time + Values.Instance.HealthRegenRate;
                break;
            case PowerUpType.Speed:
                // Speed and bullet-speed pickups multiply, so two pickups of 1.2 give 1.44.
                SpeedMultiplier *= Values.Instance.SpeedUpAmount;
                break;
            case PowerUpType.BulletSpeed:
                rangeWeapon.SpeedMultiplier *= Values.Instance.SpeedUpAmount;
                break;
            case PowerUpType.Shield:
                // Each shield pickup covers that percentage of the damage still unprotected; with
                // 50 that gives 0, 50, 75 and 87.5, so the value stays below 100 while the setting
                // is below 100. Mask pickups follow the same rule.
                shieldProtectionPergentage += (100 - shieldProtectionPergentage) * (Values.Instance.ShieldProtectionPergentage / 100f);
                break;
            case PowerUpType.GasMask:
                maskProtectionPergentage += (100 - maskProtectionPergentage) * (Values.Instance.MaskProtectionPergentage / 100f);
                break;

        }
    }

    /// <summary>
    /// Runs each frame and only acts once the range weapon is out of ammo and its cooldown has
    /// passed. The player drops the weapon, gets a reload notification and switches to the
    /// inventory weapon if it has ammo, otherwise to melee. Other characters switch straight to
    /// melee.
    /// </summary>
    private void EmptyWeaponDrop()
    {
        //Character stop to fire when range weapon out of ammo
        if ((mode == WeaponMode.Range && rangeWeapon.Weapon.Data.ammo == 0) && rangeWeapon.Weapon.CoolDownFinish < Time.time)
        {
            if (this == GameManager.Instance.playerCharacter)
            {
                rangeWeapon.FinishAttack();
                rangeWeapon.DropWeapon();

                NotificationSystem.Instance.PushNotification(NotificationType.Reload);

                if (GameManager.Instance.playerCharacter.Inventory != null && GameManager.Instance.playerCharacter.Inventory.ammo > 0)
                {
                    rangeWeapon.SetWeapon(GameManager.Instance.playerCharacter.Inventory);
                    GameManager.Instance.playerCharacter.Inventory = null;

                    // If the player stands on a weapon lying on the ground, that weapon is moved
                    // into the emptied inventory slot and its ground object goes back to the map
                    // pool.
                    if (collectible != null && collectibleType == CollectibleType.IdleRangeWeapon)
                    {
                        IdleRangeWeapon idleWeapon = collectible.GetComponent<IdleRangeWeapon>();
                        GameManager.Instance.playerCharacter.Inventory = idleWeapon.Data;
                        MapGenerator.Instance.ReturnRangeWeapon(idleWeapon);
                    }

                    EquipRangeWeapon();
                }
                else
                {
                    EquipMeleeWeapon();
                }
            }
            else
            {
                EquipMeleeWeapon();
            }
        }
    }

    public void SetRotation(Vector2 direction)
    {
        // The rigidbody turns to match the direction, and both weapon holders get the unit
        // direction so attacks go where the character faces.
        rigidbody.rotation = Utilities.DegFromVector2(direction);
        rangeWeapon.Direction = direction.normalized;
        meleeWeapon.Direction = direction.normalized;
    }

    /// <summary>
    /// Method for moving character.
    /// </summary>
    protected virtual void Move()
    {
        rigidbody.velocity = moveDirection * Speed;
    }

    /// <summary>
    /// Use monobehaviour update for checking character position and rotate step by step.
    /// </summary>
    protected virtual void Update()
    {
        // Dead characters skip the whole update; DieProcess clears isAlive in multi-player
        // matches.
        if (isAlive)
        {
            //Update the position check frequency to 1 second.
            if (checkPosition + 1 <= Time.time)
            {
                if (!GameManager.Instance.IsPositionInsideOfArea(position))
                {
                    GetHit(Values.Instance.OutsideDamage, true);
                }
                checkPosition = Time.time;
            }

            if (healthRegenEnabled && lastRegenTime <= Time.time)
            {
                Health += healthRegen;
                lastRegenTime = Time.time + Values.Instance.HealthRegenRate;
            }

            uiContainer.position = position;

            if (BoostEnabled)
            {
                // Boost drains at 0.96 per second while active and refills at 0.64 per second
                // while off, up to SpeedBoostDuration.
                BoostDuration -= 0.96f * Time.deltaTime;
            }
            else
            {
                if (BoostDuration < Values.Instance.SpeedBoostDuration)
                {
                    BoostDuration += 0.64f * Time.deltaTime;
                }
            }

            // Aim range is set before AutoAim reads it, and speed is computed before Move uses it.
            SetAimRange();
            SetSpeed();
            Move();

            if (rotationDirection != Vector2.zero)
            {
                SetRotation(rotationDirection);
            }

            if (!wasItShot && isHitted)
            {
                isHitted = false;
            }
            EmptyWeaponDrop();
            AutoAim();

            // With a live target, the facing turns toward it at 8 * deltaTime per frame, and
            // isAutoAimActive ends any running move-direction rotation lerp.
            if (_target != null && _target.index != index)
            {
                if (_target.IsAlive)
                {
                    isAutoAimActive = true;
                    rotationDirection = Vector3.Lerp(rotationDirection, GameMath.DirectionCalculate(rigidbody.position, _target.rigidbody.position), 8f * Time.deltaTime);
                }
                else
                {
                    isAutoAimActive = false;
                }
            }
            else
            {
                isAutoAimActive = false;
            }

            // When only one character remains, this character also runs DieProcess, which takes
            // its one-player path.
            if (GameManager.Instance.PlayerCount == 1)
            {
                if (!isDieProcessBegun)
                {
                    StartCoroutine(DieProcess());
                }
            }
        }
    }

    public virtual void SetCollectable(CollectibleType collectibleType, Transform collectible)
    {
        // Ammo boxes are ignored when no range weapon is held.
        if (collectibleType == CollectibleType.AmmoBox && rangeWeapon.Weapon == null)
        {
            return;
        }

        this.collectibleType = collectibleType;
        this.collectible = collectible;
    }

    public virtual void RemoveCollectable(CollectibleType collectibleType)
    {
        // Clears only when the type matches, so leaving one collectible does not erase a newer
        // collectible of another type.
        if (this.collectibleType == collectibleType)
        {
            collectible = null;
            this.collectibleType = CollectibleType.None;
        }
    }

    public void FinishAttack()
    {
        if (Mode == WeaponMode.Range && rangeWeapon.OnAction)
        {
            rangeWeapon.FinishAttack();
        }
    }

    /// <summary>
    /// Step by step character attack method.
    /// </summary>
    public virtual void Attack()
    {
        if (!isDieProcessBegun)
        {
            if (Mode == WeaponMode.Range)
            {
                // Range attacks are started and finished in the same call, so each Attack fires
                // one action.
                rangeWeapon.Attack();
                rangeWeapon.FinishAttack();
            }
            else
            {
                meleeWeapon.Attack();
            }
        }
    }

    /// <summary>
    /// Method for handling the step by step character's die.
    /// </summary>
    protected virtual void Die()
    {
        // Moves the body to (-2000, -2000), out of play, and undoes any damage tint that a stopped
        // flash coroutine left behind.
        rigidbody.position = Utilities.v2_one * -2000f;

        for (int i = 0; i < CharacterParts.Length; i++)
        {
            CharacterParts[i].color = Color.white;
        }
        isColorChanged = false;
    }

    /// <summary>
    /// Method for handling the step by step character's push back when touch to other characters while firing.
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator PushBack()
    {
        // Target point is PushBackForce units opposite the move direction; each frame velocity is
        // zeroed and the body eases toward it at 2 * deltaTime. The coroutine ends within 1 unit
        // of the target or after 1 second.
        var target = rigidbody.position + (moveDirection * -1 * Values.Instance.PushBackForce);
        var time = Time.time;
        yield return new WaitUntil(() =>
        {
            rigidbody.velocity = Vector2.zero;
            rigidbody.position = Vector2.Lerp(rigidbody.position, target, 2f * Time.deltaTime);
            return GameMath.DistanceCalculate(rigidbody.position, target) < 1f || Time.time - time > 1f;
        });
    }

    /// <summary>
    /// Method for starting to rotation lerp smoothly.
    /// </summary>
    protected void StartRotationLerp()
    {
        // Only one lerp runs at a time: a running one is stopped and flagged as interrupted before
        // the new one starts, and the new one clears that flag on its first step.
        var coroutine = LerpRotation();
        if (!isLerpActive)
        {
            isLerpActive = true;
            lerpRotationRoutine = StartCoroutine(coroutine);
        }
        else
        {
            StopCoroutine(lerpRotationRoutine);
            RotationLerpInterrupt();

            isLerpActive = true;
            lerpRotationRoutine = StartCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Interrupt the lerp rotation.
    /// </summary>
    protected void RotationLerpInterrupt()
    {
        isLerpRotationInterrupted = true;
    }

    /// <summary>
    /// Lerp rotation from the current rotation direction to move direction
    /// </summary>
    /// <returns></returns>
    private IEnumerator LerpRotation()
    {
        // the lerp that this one replaces was stopped before it could take its interrupt
        isLerpRotationInterrupted = false;
        yield return new WaitUntil(() =>
        {
            // Turns the facing toward the move direction by 0.5 * deltaTime of the gap each frame.
            // It ends when the directions match, when interrupted, or when auto-aim takes over.
            rotationDirection = Vector3.Lerp(rotationDirection, moveDirection, 0.5f * Time.deltaTime);

            if (rotationDirection.normalized == moveDirection.normalized || isLerpRotationInterrupted || isAutoAimActive)
            {
                isLerpRotationInterrupted = false;
                isLerpActive = false;

                return true;
            }
            else
            {
                return false;
            }
        });
    }

    /// <summary>
    /// Basically this method calculates the non-ally character in the vincinity of the character that can be targeted. Gets closest hitbox non-ally character distance and sets selected target charater.
    /// </summary>
    private void AutoAim()
    {
        var pos = rigidbody.position;

        for (int i = 1; i < hits.Length; i++)
        {
            hits[i] = null;
        }

        // A single overlap gives no target; at least two hit boxes must be found before any is
        // considered.
        enemyCount = Physics2D.OverlapCircleNonAlloc(pos, aimRange, hits, 1 << GameLayers.HitBox.Value);

        if (enemyCount > 1)
        {
            // The nearest living, non-hiding character other than this one wins; anything 999 or
            // more units away is never chosen.
            var closestLength = 999f;
            _target = null;

            for (int i = 0; i < enemyCount; i++)
            {
                if (hits[i].transform.parent.CompareTag("Character"))
                {
                    var c = hits[i].GetComponent<HitBox>().Owner;
                    if (c != this && c.IsAlive && !c.Hiding)
                    {
                        var distance = GameMath.DistanceCalculate(pos, c.rigidbody.position);
                        if (distance < closestLength)
                        {
                            closestLength = distance;
                            _target = c;
                        }
                    }
                }
            }
        }
        else
        {
            _target = null;
        }
    }

    /// <summary>
    /// Does nothing here; DieProcess calls it for non-player characters with a transparent color.
    /// </summary>
    protected virtual void TargetColorChange(Color c)
    {
    }

    private void SetAimRange()
    {
        // Holding a range weapon sets the aim range from it, even in melee mode; otherwise the
        // melee weapon sets it.
        if (rangeWeapon.Weapon != null)
        {
            aimRange = rangeWeapon.Weapon.Data.aimRange;
        }
        else
        {
            aimRange = meleeWeapon.Data.aimRange;
        }
    }

    /// <summary>
    /// Temporarily set character color when character hit. Basically use in GetHit method, and character component's Renderer color variable changes with delay.
    /// </summary>
    /// <returns></returns>
    private IEnumerator CharacterDamageColorChange()
    {
        // The flag blocks GetHit from starting a second flash until the 0.1 s tint has been
        // reverted.
        isColorChanged = true;
        //Temporary set character gameobject to the damaged color
        for (int i = 0; i < CharacterParts.Length; i++)
        {
            CharacterParts[i].color = damagedColor;
        }

        yield return wfs;

        //Revert to default
        for (int i = 0; i < CharacterParts.Length; i++)
        {
            CharacterParts[i].color = Color.white;
        }
        isColorChanged = false;
    }

    /// <summary>
    /// Step by step character dieing process. 
    ///-> Set isPlaying boolean value to true in CharacterAnimator 
    ///-> if (two player game and character is not playerCharacter) or (two or three player game and character is playerCharacter)
    ///-> take screenshot 
    ///-> Add bubble collectible to character's power-up system and reset Character class power-up system.
    ///-> Set character's UIContainer game onject false and make the character isAlive false then set rigidbody simulated false too and set CharacterAnimator special trigger to play character's dieing animation.
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator DieProcess()
    {
        isDieProcessBegun = true;
        CharacterAnimator.SetBool("isPlaying", true);
        // A screenshot is taken only once per match, and only while the player character is still
        // alive.
        if ((GameManager.Instance.PlayerCount == 2 && this != GameManager.Instance.playerCharacter) || (this == GameManager.Instance.playerCharacter && (GameManager.Instance.PlayerCount == 2 || GameManager.Instance.PlayerCount == 3)))
        {
            if (!GameManager.Instance.screenshotTaken && GameManager.Instance.playerCharacter.isAlive)
            {
                TakeScreenShot();
            }
        }
        FinishAttack();

        // In the one-player case there is no drop or death animation: the player's win fires
        // confetti, and after 1.4 s the character is removed through Die.
        if (GameManager.Instance.PlayerCount == 1)
        {
            if (this == GameManager.Instance.playerCharacter)
            {
                GameManager.Instance.FireConfetti();
            }
            yield return new WaitForSeconds(1.4f);
        }
        else
        {
            // Each collected power-up becomes a bubble 1 to 5 units away in a random direction;
            // when the pool returns null, that power-up is lost.
            for (int i = 0; i < powerUpList.Count; i++)
            {
                var tempPowerUp = PowerUpPool.Instance.GetItem();
                if (tempPowerUp != null)
                {
                    tempPowerUp.Initialize(rigidbody.position + (UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(1f, 5f)), PowerUpCollectibleType.Bubble, powerUpList[i]);
                }
            }
            powerUpList.Clear();

            uiContainer.gameObject.SetActive(false);
            isAlive = false;
            rigidbody.simulated = false;

            if (this == GameManager.Instance.playerCharacter)
            {
                // A dying player hides the target marker on the AI it was aiming at.
                if (_target != null && _target.IsAlive)
                {
                    _target.GetComponent<AICharacter>().TargetPoint.color = new Color(1f, 1f, 1f, 0f);
                }

            }
            else
            {
                TargetColorChange(new Color(1f, 1f, 1f, 0f));
            }

            CharacterAnimator.Play("CharacterDieAnim", -1, 0);

            DeathIconPool.Instance.SetDeathIcon(rigidbody.gameObject.transform.localPosition);

            yield return dieDelay;
        }

        // Resets the scale, animator flag and die flag so the character can be initialized again.
        rigidbody.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        CharacterAnimator.SetBool("isPlaying", false);
        Die();
        isDieProcessBegun = false;
    }

    //Screenshot when character die in rampage
    private void TakeScreenShot()
    {
        StartCoroutine(GameScreen.Instance.TakeScreenshot());

        // Setting the flag keeps DieProcess from taking another screenshot this match; the share
        // button is also moved to its starting position.
        GameManager.Instance.screenshotTaken = true;
        GameScreen.Instance.ssButtonRect.anchoredPosition = GameScreen.Instance.startingPos;
    }
}
