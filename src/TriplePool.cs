/*
 * A singleton pool of Triple objects that keeps queued items inactive and reactivates each one
 * when it is taken out.
 */
using UnityEngine;

public class TriplePool : Pool<Triple>
{
    private static TriplePool instance;
    private Triple temp;

    public static TriplePool Instance { get { return instance; } }

    void Awake()
    {
        // The first instance becomes the singleton, and later ones destroy their own game object.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        SetInitialPosition(Vector3.one * 1000f);
        Warm(Values.Instance.TripleCount);
    }

    public override void ReturnItem(Triple item)
    {
        item.gameObject.SetActive(false);
        base.ReturnItem(item);
    }

    public override Triple GetItem()
    {
        if (items.Count > 0)
        {
            temp = items.Dequeue();
            temp.gameObject.SetActive(true);
            return temp;
        }
        // An empty queue returns null instead of growing the pool, so callers must check the
        // result.
        return null;
    }
}
