/*
 * Holds a character's current range weapon, which it takes from the pool for that weapon type, and
 * passes ammo, attack and drop calls on to it. Equip sizes and positions the weapon's hit collider
 * from the weapon data.
 */
using UnityEngine;

public class RangeWeaponHolder : WeaponHolder
{
    [SerializeField]
    private BoxCollider2D weaponCollider;
    private RangeWeapon weapon;
    private float speed;
    private float speedMultiplier;
    public Transform pointer;
    private bool onAction;

    public RangeWeapon Weapon { get { return weapon; } }
    /// <summary>
    /// Changing the multiplier also updates the current weapon's speed at once. The field starts at
    /// 0, so weapons get a speed of 0 until it is set.
    /// </summary>
    public float SpeedMultiplier { get { return speedMultiplier; } set { speedMultiplier = value; if (weapon != null) weapon.Speed = weapon.Data.speed * speedMultiplier; } }
    public Vector2 position { get { return weaponSprite.transform.position; } }
    public bool OnAction { get { return onAction; } }

    public void SetWeapon(RangeWeaponData data)
    {
        // The previous weapon is released through its Drop before a new one is fetched. Each of
        // the five types has its own pool, so data.type must be one of them.
        DropWeapon();
        if(data.type == RangeWeaponType.Laser)
            weapon = LaserPool.Instance.GetItem();
        else if (data.type == RangeWeaponType.Flame)
            weapon = FlamePool.Instance.GetItem();
        else if (data.type == RangeWeaponType.MiniGun)
            weapon = MiniGunPool.Instance.GetItem();
        else if(data.type == RangeWeaponType.ShotGun)
            weapon = ShotGunPool.Instance.GetItem();
        else if(data.type == RangeWeaponType.Triple)
            weapon = TriplePool.Instance.GetItem();                 
        weapon.SetWeaponHolder(this);
        weapon.SetWeaponData(data);
        // Going through the property lets a newly fetched weapon pick up the current multiplier.
        weapon.Speed = data.speed * SpeedMultiplier;
    }

    public void CollectAmmo()
    {
        weapon.CollectAmmo();
    }

    public override void Equip()
    {
        // SetWeapon must have been called first, because weapon is dereferenced here.
        base.Equip();
        SetWeaponVisual(weapon.Data.gameSprite);
        speed = weapon.Data.speed * SpeedMultiplier;
        weaponCollider.size = weapon.Data.gameSize;
        Vector2 offset = weaponCollider.offset;
        // The collider's centre is placed at 51% of its width plus 0.37, which puts its near edge
        // at 0.37 plus 1% of the width. A width of 2 gives a centre at 1.39 and a near edge at
        // 0.39.
        offset.x = weaponCollider.size.x * 0.51f + 0.37f;
        weaponCollider.offset = offset;        
    }

    public void DropWeapon()
    {
        if(weapon != null)
        {
            weapon.Drop();
            weapon = null;
        }
    }

    public override void Attack()
    {
        // onAction stays true until FinishAttack is called.
        onAction = true;
        weapon.Attack();
    }

    public void FinishAttack()
    {
        onAction = false;
        weapon.FinishAttack();
    }
}
