/*
 * Keeps one pool of power-up collectibles and records which ones are out on the map. GetItem and
 * ReturnItem keep that record in step with the queue. SpreadOnMap places boxes at free random
 * spots over several frames, and ResetPool sends every placed one back.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpPool : Pool<PowerUpCollectible> {
    private static PowerUpPool instance;

    /// <summary>
    /// Every collectible handed out by GetItem and not yet taken back by ReturnItem.
    /// </summary>
    private List<PowerUpCollectible> powerUpCollectiblesOnMap;

    public static PowerUpPool Instance { get => instance; }

    private void Awake() {
        if(!instance) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        powerUpCollectiblesOnMap = new List<PowerUpCollectible>();
        SetInitialPosition(Vector3.one * 2000);
        Warm(Values.Instance.PowerupBoxCount);
    }

    public override PowerUpCollectible GetItem() {
        if(items.Count > 0) {
            tempItem = items.Dequeue();
            powerUpCollectiblesOnMap.Add(tempItem);
            return tempItem;
        }
        return null;
    }

    public override void ReturnItem(PowerUpCollectible item) {
        item.Rigidbody.position = initialPosition;
        powerUpCollectiblesOnMap.Remove(item);
        items.Enqueue(item);
    }

    public void SpreadOnMap() {
        // Spots within radius 4 of anything on the Box, Weapon or Wall layers count as taken.
        StartCoroutine(LocateObjectsRoutine(4, (1 << GameLayers.Box.Value | 1 << GameLayers.Weapon.Value | 1 << GameLayers.Wall.Value)));
    }

    private System.Collections.IEnumerator LocateObjectsRoutine(float radius, int mask) {
        Vector2 tempPos;
        Collider2D col;
        int c;
        // Places boxes until only five remain queued; after a blocked spot it waits one frame
        // before drawing a new random position.
        while (items.Count > 5) {
            tempPos = GameManager.Instance.GetRandomPosition(8);
            c = 0;
            do {
                ++c;
                col = Physics2D.OverlapCircle(tempPos, radius, mask);
            }
            while (c < 10 && col != null);
            if(col == null) {
                tempItem = GetItem();
                tempItem.Initialize(tempPos, PowerUpCollectibleType.Box, (PowerUpType)Random.Range(0, GameManager.Instance.PowerUpCount));
                tempItem.transform.rotation = Quaternion.Euler(0,0,Random.Range(0,360));
            } else {
                yield return null;
            }

        }

    }

    public void ResetPool() {
        // ReturnItem removes index 0 on each pass, so three items on the map end the loop after
        // three passes.
        while(powerUpCollectiblesOnMap.Count > 0) {
            ReturnItem(powerUpCollectiblesOnMap[0]);
        }
    }
}
