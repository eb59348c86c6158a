/*
 * Pool of laser guns warmed to Values.Instance.LaserCount and parked at 1000 on each axis; GetItem
 * switches a gun on or returns null when none is queued, and ReturnItem switches it off.
 */
using UnityEngine;

public class LaserPool : Pool<Laser> {
    private static LaserPool instance;
    private Laser temp;

    public static LaserPool Instance { get => instance; }

    private void Awake() {
        if(!instance) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        SetInitialPosition(Vector3.one * 1000);
        Warm(Values.Instance.LaserCount);
    }

    public override void ReturnItem(Laser item) {
        item.gameObject.SetActive(false);
        base.ReturnItem(item);
    }

    public override Laser GetItem() {
        if (items.Count > 0) {
            temp = items.Dequeue();
            temp.gameObject.SetActive(true);
            return temp;
        } 
        return null;
    }
}
