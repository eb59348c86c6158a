/*
 * Pool of shotguns warmed to Values.Instance.ShotGunCount and parked at 1000 on each axis; each is
 * switched on when GetItem hands it out and off by ReturnItem, and GetItem returns null when the
 * queue is empty.
 */
using UnityEngine;

public class ShotGunPool : Pool<ShotGun> {
    private static ShotGunPool instance;
    private ShotGun temp;

    public static ShotGunPool Instance { get => instance; }

    private void Awake() {
        if(!instance) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        SetInitialPosition(Vector3.one * 1000);
        Warm(Values.Instance.ShotGunCount);
    }

    public override void ReturnItem(ShotGun item) {
        item.gameObject.SetActive(false);
        base.ReturnItem(item);
    }

    public override ShotGun GetItem() {
        if (items.Count > 0) {
            temp = items.Dequeue();
            temp.gameObject.SetActive(true);
            return temp;
        } 
        return null;
    }
}
