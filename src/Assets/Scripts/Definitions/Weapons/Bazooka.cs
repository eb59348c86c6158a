/*
 * Fires one rocket: this weapon's own transform is launched from the holder, and a coroutine
 * measures its distance from the launch point each frame. Once that distance reaches the
 * configured range, Explode scatters eight pooled bullets around the rocket. The sended flag
 * blocks another launch until Explode clears it.
 */
using UnityEngine;

public class Bazooka : RangeWeapon {
    public SpriteRenderer rocket;
    public Rigidbody2D rigidbody;
    private Bullet bullet;
    private bool sended;

    public override void Attack() {
        if(coolDownFinish <= Time.time && data.ammo > 0 && !sended) {
            data.ammo--;
            coolDownFinish = Time.time + data.coolDown;
            sended = true;
            rocket.enabled = true;
            // The rocket is this object itself, placed 2 units along the holder's aiming
            // direction.
            transform.position = weaponHolder.position + (weaponHolder.Direction) * 2f;
            rigidbody.velocity = weaponHolder.Direction * speed;

            StartCoroutine(WaitForDie(weaponHolder.position));
        }

    }

    public override void FinishAttack() {
    }

    public override void Equip() {

    }
    public override void Drop() {
        BazookaPool.Instance.ReturnItem(this);
    }

    private System.Collections.IEnumerator WaitForDie(Vector3 position) {
        float remainingDistance = 0;
        while ((remainingDistance = (data.range - Vector3.Distance(position, transform.position))) > 0) {
            yield return null;
        }
        remainingDistance = 0;
        Explode();
    }

    public void Explode() {
        Vector3 rotation = Utilities.v3_zero;
        // Steps of 45 degrees give eight bullets (0 to 315). Each gets damage/8 with integer
        // division, so 100 becomes 12. A 100 percent minimum makes GetHitDamage return that full
        // share at any distance.
        for (int i = 0; i < 360; i += 45) {
            rotation.z = i;
            bullet = BulletPool.Instance.GetItem();
            bullet.Fire(weaponHolder.owner, transform.position, Quaternion.Euler(rotation), Utilities.DegtoVector2(rotation.z) * 30, data.damage/8, data.range, data.minDamageRange,100);
        }

        rocket.enabled = false;
        sended = false;
    }
}
