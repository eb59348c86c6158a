/*
 * Pool of laser beams warmed to Values.Instance.LaserBeamCount, parked at 2000 on each axis, using
 * the base GetItem and ReturnItem.
 */
using UnityEngine;

public class LaserBeamPool : Pool<LaserBeam> {
    private static LaserBeamPool instance;

    public static LaserBeamPool Instance { get => instance; }


    private void Awake() {
        if(!instance) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        SetInitialPosition(Vector3.one * 2000);
        Warm(Values.Instance.LaserBeamCount);
    }
}
