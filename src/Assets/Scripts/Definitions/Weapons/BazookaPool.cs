/*
 * Pool of bazookas parked at 1000 on each axis; it switches each weapon's GameObject on when
 * handing it out and off when it is returned.
 */
using UnityEngine;

public class BazookaPool : Pool<Bazooka> {
    private static BazookaPool instance;

    private Bazooka temp;

    public static BazookaPool Instance { get => instance; }

    private void Awake() {
        if(!instance) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        SetInitialPosition(Vector3.one * 1000);
        Warm(20);
    }

    public override void ReturnItem(Bazooka item) {
        item.gameObject.SetActive(false);
        base.ReturnItem(item);
    }

    public override Bazooka GetItem() {
        // An empty queue still yields a freshly created bazooka while fewer than initialCount
        // exist; past that, GetItem gives null.
        if (items.Count == 0 && createdItemCount < initialCount) {
            temp = CreateItem();
            temp.gameObject.SetActive(true);
            return temp;
        } 
        if(items.Count > 0) {
            temp = items.Dequeue();
            temp.gameObject.SetActive(true);
            return temp;
        } 
        return null;
    }
}
