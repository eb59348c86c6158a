/*
 * A pickup for a range weapon. SetData stores the weapon data, shows its sprite, and shifts the
 * collider forward along x according to the weapon type.
 */
using UnityEngine;

public class IdleRangeWeapon : IdleWeapon
{
    private RangeWeaponData data;

    /// <summary>
    /// The setter only replaces the data; the sprite and the collider keep their earlier values.
    /// </summary>
    public RangeWeaponData Data { get { return data; } set { data = value; } }

    public void SetData(RangeWeaponData data)
    {
        this.data = data;
        renderer.sprite = data.gameSprite;
        switch (data.type)
        {
            case RangeWeaponType.Triple:
                // Triple uses an offset of 1.4, and every other type, including any type not
                // listed, uses 2.4.
                collider.offset = new Vector2(1.4f, 0.0f);
                break;
            case RangeWeaponType.Flame:
            case RangeWeaponType.ShotGun:
            case RangeWeaponType.Laser:
                collider.offset = new Vector2(2.4f, 0.0f);
                break;
            case RangeWeaponType.MiniGun:
            default:
                collider.offset = new Vector2(2.4f, 0.0f);
                break;
        }
    }
}
