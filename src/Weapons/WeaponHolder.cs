/*
 * Base holder that links a weapon sprite to its owning Character, with Equip and Attack as empty
 * hooks for subclasses.
 */
using UnityEngine;

public class WeaponHolder : MonoBehaviour
{
    public SpriteRenderer weaponSprite;
    public Character owner;
    private Vector2 direction;

    public Vector2 Direction { get { return direction; } set { direction = value; } }

    protected void SetWeaponVisual(Sprite sprite)
    {
        weaponSprite.sprite = sprite;
    }

    public virtual void Equip()
    {

    }

    public virtual void Attack()
    {

    }
}
