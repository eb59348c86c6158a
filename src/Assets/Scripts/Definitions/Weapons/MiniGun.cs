/*
 * A gun that fires one pooled bullet three units ahead of the holder per cooldown, each with a
 * small random spread.
 */
using UnityEngine;

public class MiniGun : RangeWeapon {
    private Bullet bullet;

    public override void Attack() {
        if(coolDownFinish <= Time.time && data.ammo > 0) {

            Vector3 rotation = weaponHolder.transform.rotation.eulerAngles;
            coolDownFinish = Time.time + data.coolDown;
            data.ammo--;
            Vector3 position = weaponHolder.position + (weaponHolder.Direction) * 3;
            //random direction 
            rotation.z -= Random.Range(-10, 10);
            bullet = BulletPool.Instance.GetItem();
            // An empty bullet pool still costs the ammo and cooldown.
            if (bullet != null) {
                bullet.Fire(weaponHolder.owner, position, Quaternion.Euler(rotation), Utilities.DegtoVector2(rotation.z) * speed, data.damage, data.range, data.minDamageRange, data.minDamagePergentage);
            }
        }
    }

    public override void FinishAttack() { }

    public override void Equip() {
    }

    public override void Drop() {
        MiniGunPool.Instance.ReturnItem(this);
    }
}
