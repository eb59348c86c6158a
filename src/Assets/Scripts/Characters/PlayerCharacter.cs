/*
 * Turns the on-screen stick, attack, boost and secondary buttons into actions of this character,
 * subscribing to their static events in Awake and removing them in OnDestroy. A collectible
 * accepted in SetCollectable puts the secondary button into a collect mode, and pressing it
 * dispatches to a collect or switch action. Each successful action ends by clearing the
 * collectible and calling RefreshSecondaryButton. With nothing to collect, Update re-syncs the
 * button whenever mode, held range weapon or Inventory differ from the snapshot it last showed.
 * Update also ties boost to the held button and shows or hides the ammo display.
 */
using UnityEngine;

/// <summary>
/// The player's character: where the on-screen controls (stick, attack, boost and secondary buttons) meet the character.
/// </summary>
public class PlayerCharacter : Character
{
    //Second range weapon, switched with the held one
    public RangeWeaponData Inventory;

    public BoostButton boostButton;
    public SecondaryButton secondaryButton;

    #region Fields...

    /* =============================================================================== */

    //What the secondary button shows in Switch / None mode, to refresh it when it changes
    private WeaponMode shownMode;
    private RangeWeapon shownWeapon;
    private RangeWeaponData shownInventory;

    /* =============================================================================== */

    #endregion

    private bool CanControl => IsAlive && GameManager.Instance.isGameStarted;

    /// <summary>
    /// [Unity_Function] Listens to the on-screen controls.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // The events are static, so without the matching removals in OnDestroy they would keep
        // calling this object after it is destroyed.
        AnalogController.OnAnalogstickValueChange += AnalogController_OnAnalogstickValueChange;
        PrimaryButton.OnPrimaryButtonStatus += PrimaryButton_OnPrimaryButtonStatus;
        SecondaryButton.OnSecondaryButtonPressed += SecondaryButton_OnSecondaryButtonPressed;
    }

    private void OnDestroy()
    {
        AnalogController.OnAnalogstickValueChange -= AnalogController_OnAnalogstickValueChange;
        PrimaryButton.OnPrimaryButtonStatus -= PrimaryButton_OnPrimaryButtonStatus;
        SecondaryButton.OnSecondaryButtonPressed -= SecondaryButton_OnSecondaryButtonPressed;
    }

    public override void Initialize(Vector3 pos, string name, SkinSprites skinSprites)
    {
        base.Initialize(pos, name, skinSprites);

        // A new round starts with no spare weapon, no movement and nothing to collect, and the
        // button is re-synced after base.Initialize.
        Inventory = null;
        MoveDirection = Vector2.zero;
        ClearCollectible();
        RefreshSecondaryButton();
    }

    protected override void Update()
    {
        //Boost while the boost button is held and the bar lasts
        if (CanControl)
        {
            // Re-evaluated every frame before base.Update, so releasing the button or an emptied
            // BoostDuration stops boost at once, and boost is forced off outside control.
            BoostEnabled = boostButton.IsTouching && BoostDuration > 0;
        }
        else
        {
            BoostEnabled = false;
        }

        base.Update();

        // Fill fraction: with 1.5 s left of a 3 s SpeedBoostDuration the button shows half full.
        boostButton.SetFill(BoostDuration / Values.Instance.SpeedBoostDuration);

        if (CanControl)
        {
            //Switch / None follows the weapons when there is nothing to collect (e.g. after an empty weapon was dropped)
            if (collectible == null && (secondaryButton.Mode != SwitchOrNone() || Mode != shownMode || rangeWeapon.Weapon != shownWeapon || Inventory != shownInventory))
            {
                RefreshSecondaryButton();
            }
        }

        //Ammo info follows the range weapon
        if (GameScreen.Instance != null)
        {
            // Ammo shows only while range mode is on and a range weapon is present, so in melee it
            // is hidden even when a range weapon is held.
            if (Mode == WeaponMode.Range && rangeWeapon.Weapon != null)
            {
                GameScreen.Instance.ShowAmmoInfo();
                GameScreen.Instance.SetAmmoAmountText(rangeWeapon.Weapon.Data.ammo);
            }
            else
            {
                GameScreen.Instance.HideAmmoInfo();
            }
        }
    }

    public override void GetHit(int amount, Character enemy)
    {
        // Read before the hit, so the hit that kills still shakes the camera while hits on a dead
        // player do not. A null enemy never shakes, and a running shake is not restarted.
        bool wasAlive = IsAlive;

        base.GetHit(amount, enemy);

        if (enemy != null && wasAlive && !CameraShake.Instance.isShaking)
        {
            CameraShake.Instance.StartCoroutine(CameraShake.Instance.Shake());
        }
    }

    #region Collectibles

    public override void SetCollectable(CollectibleType collectibleType, Transform collectible)
    {
        base.SetCollectable(collectibleType, collectible);

        //Refused (ammo box without a range weapon)
        if (this.collectible != collectible || !CanControl)
        {
            return;
        }

        // Reached only if base stored this very transform and control is on. The listed types set
        // the button, and any other type leaves it unchanged.
        switch (collectibleType)
        {
            case CollectibleType.AmmoBox:
            case CollectibleType.HealthBox:
            case CollectibleType.PowerUpBox:
                secondaryButton.SetButtonMode(SecondaryButtonMode.CollectBox);
                break;
            case CollectibleType.IdleRangeWeapon:
                // Without a range weapon the pickup becomes the held one. With one held, it fills
                // Inventory or, when Inventory is taken, replaces the held weapon.
                secondaryButton.SetButtonMode(rangeWeapon.Weapon == null ? SecondaryButtonMode.CollectRange : SecondaryButtonMode.CollectSecondRange);
                break;
        }
    }

    public override void RemoveCollectable(CollectibleType collectibleType)
    {
        // Checked before base.RemoveCollectable runs, which may change collectibleType. The button
        // is refreshed only when the named type was the one held and is not None.
        bool removed = this.collectibleType == collectibleType && collectibleType != CollectibleType.None;

        base.RemoveCollectable(collectibleType);

        if (removed)
        {
            RefreshSecondaryButton();
        }
    }

    private void ClearCollectible()
    {
        collectible = null;
        collectibleType = CollectibleType.None;
    }

    #endregion

    #region Controls

    private void AnalogController_OnAnalogstickValueChange(AnalogType type, AnalogData data)
    {
        if (type != AnalogType.Movement)
        {
            return;
        }

        if (data.isActive && CanControl)
        {
            MoveDirection = data.axes;
            // Rotation easing restarts only when the stick moved in this event, so a stick held
            // still keeps its direction.
            if (data.deltaPosition != Vector2.zero)
            {
                StartRotationLerp();
            }
        }
        else
        {
            // An inactive stick, or input while dead or before the round starts, stops movement.
            MoveDirection = Vector2.zero;
        }
    }

    private void PrimaryButton_OnPrimaryButtonStatus(PrimaryButton.ButtonStatus status)
    {
        switch (status)
        {
            case PrimaryButton.ButtonStatus.Down:
            case PrimaryButton.ButtonStatus.Pressing:
                if (CanControl && !isDieProcessBegun)
                {
                    // In range mode with no range weapon a press does nothing, while melee mode
                    // always attacks.
                    if (Mode == WeaponMode.Range)
                    {
                        //Keeps firing while held, each weapon by its own cool down
                        if (rangeWeapon.Weapon != null)
                        {
                            rangeWeapon.Attack();
                        }
                    }
                    else
                    {
                        meleeWeapon.Attack();
                    }
                }
                break;
            case PrimaryButton.ButtonStatus.Up:
                // Releasing the button ends the attack whenever a range weapon is held, even in
                // melee mode or outside control.
                if (rangeWeapon.Weapon != null)
                {
                    FinishAttack();
                }
                break;
        }
    }

    private void SecondaryButton_OnSecondaryButtonPressed(SecondaryButtonMode mode)
    {
        if (!CanControl)
        {
            return;
        }

        // None, and any mode without a case, does nothing.
        switch (mode)
        {
            case SecondaryButtonMode.CollectBox:
                CollectBox();
                break;
            case SecondaryButtonMode.CollectRange:
                CollectRangeWeapon();
                break;
            case SecondaryButtonMode.CollectSecondRange:
                CollectSecondRangeWeapon();
                break;
            case SecondaryButtonMode.Switch:
                SwitchWeapon();
                break;
        }
    }

    #endregion

    #region Secondary actions

    private void CollectBox()
    {
        if (collectible == null)
        {
            return;
        }

        switch (collectibleType)
        {
            case CollectibleType.AmmoBox:
                if (rangeWeapon.Weapon == null)
                {
                    // Without a range weapon the ammo box stays, and because this returns before
                    // the clear the button keeps its collect mode.
                    return;
                }
                rangeWeapon.CollectAmmo();
                MapGenerator.Instance.ReturnBox(collectible);
                break;
            case CollectibleType.HealthBox:
                AddHealth(Values.Instance.HealthBoxAmount);
                MapGenerator.Instance.ReturnBox(collectible);
                break;
            case CollectibleType.PowerUpBox:
                // The power-up is applied, animated and listed on the game screen, and then
                // returned to PowerUpPool instead of going back to MapGenerator like the boxes.
                PowerUpCollectible powerUp = collectible.GetComponent<PowerUpCollectible>();
                GetPowerUp(powerUp.PowerUpType);
                PowerUpAnimScript.Instance.ShowPowerUp(powerUp.PowerUpType);
                GameScreen.Instance.AddPowerUp(powerUp.PowerUpType);
                PowerUpPool.Instance.ReturnItem(powerUp);
                break;
            default:
                return;
        }

        // Reached only after a successful pickup, because the default case and refused ammo boxes
        // return above.
        ClearCollectible();
        RefreshSecondaryButton();
    }

    private void CollectRangeWeapon()
    {
        if (collectible == null || collectibleType != CollectibleType.IdleRangeWeapon)
        {
            return;
        }

        IdleRangeWeapon idleWeapon = collectible.GetComponent<IdleRangeWeapon>();

        // The attack is ended before the weapon data changes, so it ends on the weapon that
        // started it.
        FinishAttack();
        rangeWeapon.SetWeapon(idleWeapon.Data);
        EquipRangeWeapon();
        MapGenerator.Instance.ReturnRangeWeapon(idleWeapon);

        ClearCollectible();
        RefreshSecondaryButton();
    }

    private void CollectSecondRangeWeapon()
    {
        if (collectible == null || collectibleType != CollectibleType.IdleRangeWeapon)
        {
            return;
        }

        // A secondary pickup becomes a plain pickup when no range weapon is held.
        if (rangeWeapon.Weapon == null)
        {
            CollectRangeWeapon();
            return;
        }

        IdleRangeWeapon idleWeapon = collectible.GetComponent<IdleRangeWeapon>();

        // The first spare pickup only fills Inventory; the held weapon and the mode stay as they
        // are.
        if (Inventory == null)
        {
            Inventory = idleWeapon.Data;
        }
        else
        {
            //Inventory taken: the new weapon replaces the held one
            FinishAttack();
            rangeWeapon.SetWeapon(idleWeapon.Data);
            // The weapon is re-equipped only in range mode, so in melee the new weapon waits for a
            // switch.
            if (Mode == WeaponMode.Range)
            {
                EquipRangeWeapon();
            }
        }
        MapGenerator.Instance.ReturnRangeWeapon(idleWeapon);

        ClearCollectible();
        RefreshSecondaryButton();
    }

    private void SwitchWeapon()
    {
        // Cycles melee to the held range weapon, range with a spare to a swap of the held weapon
        // and Inventory, and range without a spare back to melee. For example, holding A with B
        // stored, a press leaves B held and A in Inventory.
        if (Mode == WeaponMode.Melee)
        {
            if (rangeWeapon.Weapon != null)
            {
                EquipRangeWeapon();
            }
        }
        else if (Inventory != null && rangeWeapon.Weapon != null)
        {
            FinishAttack();
            // The held weapon's data is saved before SetWeapon replaces it, so it can become the
            // new Inventory.
            RangeWeaponData current = rangeWeapon.Weapon.Data;
            rangeWeapon.SetWeapon(Inventory);
            Inventory = current;
            EquipRangeWeapon();
        }
        else
        {
            FinishAttack();
            EquipMeleeWeapon();
        }

        RefreshSecondaryButton();
    }

    //Switch when there is a range weapon to switch with, else None
    private SecondaryButtonMode SwitchOrNone()
    {
        return rangeWeapon.Weapon != null ? SecondaryButtonMode.Switch : SecondaryButtonMode.None;
    }

    private void RefreshSecondaryButton()
    {
        // Records what is now shown, so that Update can detect later changes of mode, held weapon
        // or Inventory and re-sync the button.
        secondaryButton.SetButtonMode(SwitchOrNone());

        shownMode = Mode;
        shownWeapon = rangeWeapon.Weapon;
        shownInventory = Inventory;
    }

    #endregion
}
