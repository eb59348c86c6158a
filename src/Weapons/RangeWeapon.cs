/*
 * Abstract base for equipped range weapons. RangeWeaponHolder takes one from a pool, sets its
 * holder and data, and sets Speed to the data's speed times the holder's multiplier. Subclasses
 * implement attacking, equipping and dropping.
 */
using UnityEngine;

public abstract class RangeWeapon : MonoBehaviour
{
    protected RangeWeaponType weaponType;
    protected RangeWeaponData data;
    protected RangeWeaponHolder weaponHolder;
    protected float speed;
    /// <summary>
    /// This base class only exposes it for reading.
    /// </summary>
    protected float coolDownFinish;

    public RangeWeaponType WeaponType { get { return weaponType; } }
    public RangeWeaponData Data { get { return data; } }
    public float Speed { get { return speed; } set { speed = value; } }
    public float CoolDownFinish { get { return coolDownFinish; } }

    public void SetWeaponHolder(RangeWeaponHolder weaponHolder)
    {
        this.weaponHolder = weaponHolder;
    }

    public void SetWeaponData(RangeWeaponData data)
    {
        this.data = data;
    }

    public void CollectAmmo()
    {
        // Adds one pickup's worth of ammo to the stored data, so SetWeaponData must have been
        // called first.
        data.ammo += data.collectAmount;
    }

    public abstract void Attack();
    public abstract void FinishAttack();
    public abstract void Equip();
    public abstract void Drop();
}
