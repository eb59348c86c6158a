/*
 * Pool of bullets sized from Values; a returned bullet is only moved to the parked point at 2000
 * on each axis and requeued, without being switched off.
 */
using UnityEngine;

public class BulletPool : Pool<Bullet> {
    private static BulletPool instance;

    public static BulletPool Instance { get => instance; }

    private void Awake() {
        if(!instance) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        SetInitialPosition(Vector3.one * 2000);
        Warm(Values.Instance.BulletCount);
    }

    public override void ReturnItem(Bullet item) {
        item.Rigidbody.position = initialPosition;
        items.Enqueue(item);
    }
}
