/*
 * A projectile whose damage falls linearly with the distance it has flown. Fire sets its pose,
 * speed and damage bounds and starts WaitForDie. That coroutine tracks the distance left each
 * frame, grows the sprite and scrolls the trail. At full range it calls Die, which stops the beam,
 * clears the trail and returns it to LaserBeamPool. Any hit box touched before then takes
 * GetHitDamage.
 */
using UnityEngine;

public class LaserBeam : MonoBehaviour {
    private Rigidbody2D rigidbody;
    private TrailRenderer tail;
    private int damage;
    private float remainingDistance;
    private float range;
    private int minDamage;
    private Coroutine dieRoutine;
    private Character hitted;
    private Character owner;
    private bool isAlive;
    private Vector2 offset;

    private Vector3 v3One = Vector3.one;
    private Vector2 v2Zero = Vector2.zero;
    private WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

    public Rigidbody2D Rigidbody { get => rigidbody; }
    public bool IsAlive { get => isAlive; private set => isAlive = value; }

    private void Awake() {
        rigidbody = GetComponent<Rigidbody2D>();
        tail = GetComponent<TrailRenderer>();
        SpriteRenderer mR = GetComponent<SpriteRenderer>();
        tail.sortingLayerName = mR.sortingLayerName;
        tail.sortingOrder = mR.sortingOrder;
        tail.enabled = false;
    }

    public void Fire(Character owner, Vector3 position, Quaternion rotation, Vector2 velocity, int damage, float range, int maxDistancePergentage) {
        this.owner = owner;
        transform.position = position;
        transform.rotation = rotation;
        Rigidbody.velocity = velocity;
        // With damage 40 and a percentage of 25, minDamage is 10.
        minDamage = (int)(damage * (maxDistancePergentage / 100.0f));
        this.damage = damage;
        this.range = range;
        dieRoutine = StartCoroutine(WaitForDie(position));
        tail.enabled = true;
        IsAlive = true;
    }

    public int GetHitDamage() {
        // Falls from damage at launch to minDamage at range: with range 20, 10 left, damage 40 and
        // minDamage 10, it gives (30 * 0.5) + 10 = 25.
        return (int)((damage - minDamage) * (remainingDistance / range) + minDamage);
    }

    private void Die() {
        IsAlive = false;
        if (dieRoutine != null) {
            StopCoroutine(dieRoutine);
            dieRoutine = null;
        }
        Rigidbody.velocity = Vector2.zero;
        tail.enabled = false;
        tail.Clear();
        LaserBeamPool.Instance.ReturnItem(this);
    }
    private System.Collections.IEnumerator WaitForDie(Vector3 position) {
        offset.x = 0;
        while((remainingDistance = (range - Vector3.Distance(position, transform.position))) > 0) {
            // Scale goes from 2 at launch toward 4 as remainingDistance nears 0.
            transform.localScale = v3One * 2 * (2 - remainingDistance / range);
            offset.x = (offset.x - 0.2f) % 1;
            tail.material.SetTextureOffset("_MainTex", offset);
            yield return waitForEndOfFrame;
        }
        // Zeroed so GetHitDamage gives minDamage once the beam has flown its range.
        remainingDistance = 0;
        transform.localScale = v3One;
        Die();
    }

    private void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.layer == GameLayers.HitBox.Value) {
            hitted = coll.GetComponent<HitBox>().Owner;
            // The beam is not returned on a hit, so it can damage several targets until its range
            // runs out.
            hitted.GetHit(GetHitDamage(), owner);
        }
    }
}
