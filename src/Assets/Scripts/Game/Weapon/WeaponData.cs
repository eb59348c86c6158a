/*
 * Serializable weapon stat records. A shared base holds the common stats and sprites, and the
 * ranged and melee subclasses add their own fields. Each subclass has a field-by-field constructor
 * and a copy constructor that builds a separate record from an existing one.
 */
using UnityEngine;

[System.Serializable]
public class WeaponData
{
    /// <summary>
    /// Public fields in a serializable class let Unity serialize these values and show them in the
    /// Inspector.
    /// </summary>
    public string name;
    public Sprite gameSprite;
    public Sprite uiSprite;
    public int damage;
    public int mass;
    public float coolDown;
    public Vector2 gameSize;
    public float aimRange;

    public WeaponData(string name, Sprite gameSprite, Sprite uiSprite, Vector2 gameSize, int damage, int mass, float coolDown, float aimRange)
    {
        this.name = name;
        this.gameSprite = gameSprite;
        this.uiSprite = uiSprite;
        this.damage = damage;
        this.mass = mass;
        this.coolDown = coolDown;
        this.gameSize = gameSize;
        this.aimRange = aimRange;
    }
}

[System.Serializable]
public class RangeWeaponData : WeaponData
{
    public RangeWeaponType type;
    public float speed;
    public float range;
    public int ammo;
    public int collectAmount;

    public float minDamageRange;
    public int minDamagePergentage;

    public float speedMultiplierOnFire;

    /// <summary>
    /// Passes the shared stats to the base constructor and sets the ranged-only fields; note that
    /// the argument order differs from the base, with type second and aimRange last.
    /// </summary>
    public RangeWeaponData(string name, RangeWeaponType type, Sprite gameSprite, Sprite uiSprite, Vector2 gameSize, int damage, int mass, float speed, float range, int ammo, int collectAmount, float coolDown, float minDamageRange, int minDamagePergentage, float speedMultiplierOnFire, float aimRange)
        : base(name, gameSprite, uiSprite, gameSize, damage, mass, coolDown, aimRange)
    {
        this.type = type;
        this.speed = speed;
        this.range = range;
        this.ammo = ammo;
        this.collectAmount = collectAmount;
        this.minDamageRange = minDamageRange;
        this.minDamagePergentage = minDamagePergentage;
        this.speedMultiplierOnFire = speedMultiplierOnFire;
        this.aimRange = aimRange;
    }

    /// <summary>
    /// Copies every field. The Sprite fields hold references to Unity objects, so the copy shares
    /// the same sprites, while the numbers and the gameSize struct are copied by value.
    /// </summary>
    public RangeWeaponData(RangeWeaponData other)
        : base(other.name, other.gameSprite, other.uiSprite, other.gameSize, other.damage, other.mass, other.coolDown, other.aimRange)
    {
        this.type = other.type;

        this.speed = other.speed;
        this.range = other.range;
        this.ammo = other.ammo;
        this.collectAmount = other.collectAmount;
        this.minDamageRange = other.minDamageRange;
        this.minDamagePergentage = other.minDamagePergentage;
        this.speedMultiplierOnFire = other.speedMultiplierOnFire;
        this.aimRange = other.aimRange;
    }
}

[System.Serializable]
public class MeleeWeaponData : WeaponData
{
    public MeleeWeaponType type;

    /// <summary>
    /// Melee records add only the type; every other stat comes from the base.
    /// </summary>
    public MeleeWeaponData(string name, MeleeWeaponType type, Sprite gameSprite, Sprite uiSprite, Vector2 gameSize, int damage, int mass, float coolDown, float aimRange)
        : base(name, gameSprite, uiSprite, gameSize, damage, mass, coolDown, aimRange)
    {
        this.type = type;
    }

    /// <summary>
    /// Follows the same copy rule as the ranged copy constructor: sprites are shared and value
    /// fields are duplicated.
    /// </summary>
    public MeleeWeaponData(MeleeWeaponData other)
        : base(other.name, other.gameSprite, other.uiSprite, other.gameSize, other.damage, other.mass, other.coolDown, other.aimRange)
    {
        this.type = other.type;
    }
}
