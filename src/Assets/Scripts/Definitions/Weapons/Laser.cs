/*
 * A gun that launches a pooled LaserBeam two units ahead of the holder along its aim, once per
 * cooldown, with the beam's damage falloff taken from data.minDamagePergentage.
 */
using UnityEngine;

public class Laser : RangeWeapon {
    private LaserBeam beam;

    public override void Attack() {
        if(coolDownFinish <= Time.time && data.ammo > 0) {
            Vector3 rotation = weaponHolder.transform.rotation.eulerAngles;
            coolDownFinish = Time.time + data.coolDown;
            data.ammo--;
            Vector3 position = weaponHolder.position + (weaponHolder.Direction) * 2.0f;
            // Ammo and cooldown are already spent here, so an empty beam pool still uses up the
            // shot.
            beam = LaserBeamPool.Instance.GetItem();
            if (beam != null) {
                beam.Fire(weaponHolder.owner, position, Quaternion.Euler(rotation), Utilities.DegtoVector2(rotation.z) * speed, data.damage, data.range, data.minDamagePergentage);
            }
        }
    }

    public override void FinishAttack() { }

    public override void Equip() {
    }

    public override void Drop() {
        LaserPool.Instance.ReturnItem(this);
    }
}
