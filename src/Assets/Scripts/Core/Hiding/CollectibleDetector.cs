/*
 * Tells its owning Character which collectible trigger it has entered or left, based on the
 * collider's layer and tag. On enter, a Box-layer collider tagged AmmoBox, HealthBox or
 * PowerUpBox, or a Weapon-layer collider tagged IdleRangeWeapon, is passed with its transform to
 * SetCollectable. On exit, the matching type goes to RemoveCollectable. Any other layer or tag is
 * ignored.
 */
using UnityEngine;

public class CollectibleDetector : MonoBehaviour
{
    [SerializeField] Character owner;
    public Character Owner { get => owner; }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // The layer is checked before the tag, so a matching tag on another layer does nothing.
        if (coll.gameObject.layer == GameLayers.Box.Value)
        {
            if (coll.CompareTag("AmmoBox"))
            {
                owner.SetCollectable(CollectibleType.AmmoBox, coll.transform);
            }
            else if (coll.CompareTag("HealthBox"))
            {
                owner.SetCollectable(CollectibleType.HealthBox, coll.transform);
            }
            else if (coll.CompareTag("PowerUpBox"))
            {
                owner.SetCollectable(CollectibleType.PowerUpBox, coll.transform);
            }
        }
        else if (coll.gameObject.layer == GameLayers.Weapon.Value)
        {
            if (coll.CompareTag("IdleRangeWeapon"))
            {
                owner.SetCollectable(CollectibleType.IdleRangeWeapon, coll.transform);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.layer == GameLayers.Box.Value)
        {
            if (coll.CompareTag("AmmoBox"))
            {
                // Exit passes only the type, so the Character is not told which object was left.
                owner.RemoveCollectable(CollectibleType.AmmoBox);
            }
            else if (coll.CompareTag("HealthBox"))
            {
                owner.RemoveCollectable(CollectibleType.HealthBox);
            }
            else if (coll.CompareTag("PowerUpBox"))
            {
                owner.RemoveCollectable(CollectibleType.PowerUpBox);
            }
        }
        else if (coll.gameObject.layer == GameLayers.Weapon.Value)
        {
            if (coll.CompareTag("IdleRangeWeapon"))
            {
                owner.RemoveCollectable(CollectibleType.IdleRangeWeapon);
            }
        }
    }
}
