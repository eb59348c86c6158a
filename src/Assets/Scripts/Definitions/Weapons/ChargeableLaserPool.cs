/*
 * Pool warmed with 20 chargeable lasers parked at 1000 on each axis; GetItem switches a weapon on
 * or returns null when none is queued, and ReturnItem switches it off before requeueing.
 */
using UnityEngine;

public class ChargeableLaserPool : Pool<ChargeableLaser> {
    private static ChargeableLaserPool instance;
    private ChargeableLaser temp;

    public static ChargeableLaserPool Instance { get => instance; }

    private void Awake() {
        if(!instance) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        SetInitialPosition(Vector3.one * 1000);
        Warm(20);
    }

    public override void ReturnItem(ChargeableLaser item) {
        item.gameObject.SetActive(false);
        base.ReturnItem(item);
    }

    public override ChargeableLaser GetItem() {
        if (items.Count > 0) {
            temp = items.Dequeue();
            temp.gameObject.SetActive(true);
            return temp;
        } 
        return null;
    }
}
