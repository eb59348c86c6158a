/*
 * Pool of flamethrowers warmed to Values.Instance.FlameCount and parked at 1000 on each axis;
 * weapons are switched on when handed out and off when returned, and GetItem gives null when the
 * queue is empty.
 */
using UnityEngine;

public class FlamePool : Pool<Flame> {

    private static FlamePool instance;
    private Flame temp;

    public static FlamePool Instance { get => instance; }

    private void Awake() {
        if(!instance) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        SetInitialPosition(Vector3.one * 1000);
        Warm(Values.Instance.FlameCount);
    }

    public override void ReturnItem(Flame item) {
        item.gameObject.SetActive(false);
        base.ReturnItem(item);
    }

    public override Flame GetItem() {
        if (items.Count > 0) {
            temp = items.Dequeue();
            temp.gameObject.SetActive(true);
            return temp;
        } 
        return null;
    }
}
