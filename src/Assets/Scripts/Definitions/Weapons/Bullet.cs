/*
 * Carries one pooled projectile from Fire until it hits something or travels its range. A
 * per-frame coroutine records the travelled distance, and GetHitDamage uses it for linear damage
 * falloff. Die stops that coroutine, clears the trail and returns the bullet to BulletPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bullet : MonoBehaviour {
    private Rigidbody2D rigidbody;
    private TrailRenderer tail;
    private int damage;
    private float travelDistance;
    private float range;
    private float minDamageRange;
    private int minDamage;
    private Coroutine dieRoutine;
    private Character hitted;
    private Character owner;
    private bool isAlive;

    public Rigidbody2D Rigidbody { get => rigidbody; }
    public bool IsAlive { get => isAlive; private set => isAlive = value; }

    private void Awake() {
        rigidbody = GetComponent<Rigidbody2D>();
        tail = GetComponent<TrailRenderer>();
        // The trail copies the sprite's sorting layer and order so both draw at the same depth.
        SpriteRenderer mR = GetComponent<SpriteRenderer>();
        tail.sortingLayerName = mR.sortingLayerName;
        tail.sortingOrder = mR.sortingOrder;
    }

    public void Fire(Character owner,Vector3 position, Quaternion rotation, Vector2 velocity, int damage, float range, float minDamageRange, int minDamagePergentage) {
        this.owner = owner;
        transform.position = position;
        transform.rotation = rotation;
        Rigidbody.velocity = velocity;
        // The floor damage is a percentage of the full damage, e.g. 20 at 50 gives 10.
        minDamage = (int)(damage * (minDamagePergentage / 100.0f));
        this.damage = damage;
        this.range = range;
        this.minDamageRange = minDamageRange;
        travelDistance = 0;
        dieRoutine = StartCoroutine(WaitForDie(position));
        tail.enabled = true;
        IsAlive = true;
    }

    public int GetHitDamage() {
        // Falloff is linear and clamped past minDamageRange. With damage 20, minDamage 10,
        // minDamageRange 10 and 5 travelled: f = 0.5, giving 10*0.5+10 = 15.
        float f = travelDistance / minDamageRange;
        f = 1 - (f > 1 ? 1 : f);
        return (int)((damage - minDamage) * f + minDamage);
    }

    private void Die() {
        IsAlive = false;
        // Stopping the coroutine prevents it from running Die again on a bullet already back in
        // the pool.
        if (dieRoutine != null) {
            StopCoroutine(dieRoutine);
            dieRoutine = null;
        }
        Rigidbody.velocity = Vector2.zero;
        tail.enabled = false;
        tail.Clear();
        BulletPool.Instance.ReturnItem(this);
    }

    private IEnumerator WaitForDie(Vector3 position) {
        // The loop yields before measuring, so a bullet lives at least one frame.
        do {
            yield return null;
            travelDistance = Vector3.Distance(position, transform.position);
        } while ((range - travelDistance) > 0);
        travelDistance = 0;
        Die();
    }

    private void OnTriggerEnter2D(Collider2D coll) {
        // Ignores triggers after Die in the same frame, so the bullet is not returned to the pool
        // twice.
        if (!IsAlive) {
            return;
        }
        if (coll.gameObject.layer == GameLayers.Wall.Value) {
            // Objects on the Wall layer stop the bullet only when they are also tagged "Wall".
            if (coll.CompareTag("Wall")) {
                Die();
            }
        } else if(coll.gameObject.layer == GameLayers.HitBox.Value) {
            // Die runs before the damage, which still works because Die leaves travelDistance
            // unchanged.
            Die();
            hitted = coll.GetComponent<HitBox>().Owner;
            hitted.GetHit(GetHitDamage(),owner);
        }
    }
}
