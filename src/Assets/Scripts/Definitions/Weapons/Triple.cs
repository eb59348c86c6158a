/*
 * Fires three parallel pooled bullets per cooldown for one ammo, each carrying a third of
 * data.damage, in a row across the aim.
 */
using UnityEngine;

public class Triple : RangeWeapon {
    private Bullet bullet;
    public override void Attack() {
        if (coolDownFinish <= Time.time && data.ammo > 0) {
            coolDownFinish = Time.time + data.coolDown;
            Vector3 rotationV3 = weaponHolder.transform.rotation.eulerAngles;
            Quaternion rotationQ = weaponHolder.transform.rotation;
            data.ammo--;
            Vector2 position = weaponHolder.position + (weaponHolder.Direction) * 3;
            // Sideways offset: the vector for 90 degrees past the aim, divided by 1.5, applied on
            // both sides of position.
            Vector2 normal = Utilities.DegtoVector2(rotationV3.z + 90) / 1.5f;
            // data.damage / 3 is integer division: 10 damage gives 3 per bullet, 9 in all.
            bullet = BulletPool.Instance.GetItem();
            if (bullet != null) {
                // The middle bullet starts half a Direction behind the side ones; all three share
                // rotation and velocity, so they stay in line.
                bullet.Fire(weaponHolder.owner, position - (weaponHolder.Direction/2), rotationQ, Utilities.DegtoVector2(rotationV3.z) * speed, data.damage/3, data.range, data.minDamageRange, data.minDamagePergentage);
            }
            bullet = BulletPool.Instance.GetItem();
            if (bullet != null) {
                bullet.Fire(weaponHolder.owner, (position + normal), rotationQ, Utilities.DegtoVector2(rotationV3.z) * speed, data.damage / 3, data.range, data.minDamageRange, data.minDamagePergentage);
            }
            bullet = BulletPool.Instance.GetItem();
            if (bullet != null) {
                bullet.Fire(weaponHolder.owner, (position - normal), rotationQ, Utilities.DegtoVector2(rotationV3.z) * speed, data.damage / 3, data.range, data.minDamageRange, data.minDamagePergentage);
            }
        }
    }

    public override void FinishAttack() { }

    public override void Equip() {
    }

    public override void Drop() {
        TriplePool.Instance.ReturnItem(this);
    }
}
