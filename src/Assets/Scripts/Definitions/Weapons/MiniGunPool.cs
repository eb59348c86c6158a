/*
 * Keeps a queue of pre-warmed MiniGun objects behind a static instance, activating them on
 * checkout and deactivating them on return.
 */
using UnityEngine;

public class MiniGunPool : Pool<MiniGun> {
    private static MiniGunPool instance;
    private MiniGun temp;

    public static MiniGunPool Instance { get => instance; }

    private void Awake() {
        if(!instance) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        SetInitialPosition(Vector3.one * 1000);
        Warm(Values.Instance.MiniGunCount);
    }

    public override void ReturnItem(MiniGun item) {
        item.gameObject.SetActive(false);
        base.ReturnItem(item);
    }

    public override MiniGun GetItem() {
        // An empty pool returns null rather than creating a new item, so callers must check for
        // it.
        if (items.Count > 0) {
            temp = items.Dequeue();
            temp.gameObject.SetActive(true);
            return temp;
        } 
        return null;
    }
}
