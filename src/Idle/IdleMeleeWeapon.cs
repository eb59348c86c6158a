/*
 * Applies melee weapon data to an idle weapon: it stores the data, swaps the sprite and moves the
 * circle collider along x by weapon type. It relies on the base Awake having cached the renderer
 * and collider, so call it after Awake.
 */
using UnityEngine;

public class IdleMeleeWeapon : IdleWeapon
{
    private MeleeWeaponData data;

    public MeleeWeaponData Data { get { return data; } set { data = value; } }

    public void SetData(MeleeWeaponData data)
    {
        this.data = data;
        renderer.sprite = data.gameSprite;
        // Axe and Sickle share one offset, and any unlisted type centres the collider at zero.
        switch (data.type)
        {
            case MeleeWeaponType.Knife:
                collider.offset = new Vector2(1.0f, 0.0f);
                break;
            case MeleeWeaponType.Sword:
                collider.offset = new Vector2(2.5f, 0.0f);
                break;
            case MeleeWeaponType.Katana:
                collider.offset = new Vector2(3.2f, 0.0f);
                break;
            case MeleeWeaponType.Axe:
            case MeleeWeaponType.Sickle:
                collider.offset = new Vector2(1.8f, 0.0f);
                break;
            default:
                collider.offset = new Vector2(0.0f, 0.0f);
                break;
        }
    }
}
