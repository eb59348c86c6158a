/*
 * An object pool for Unity components. Warm fills a queue with prefab instances placed at
 * initialPosition under itemContainer. GetItem takes an item from the queue, and ReturnItem moves
 * it back to initialPosition and puts it back in the queue. Warm must run before GetItem or
 * ReturnItem, because Warm is what creates the queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool<T> : MonoBehaviour, IBasePoolInterface<T> where T : MonoBehaviour
{
    public Transform itemContainer;
    public T itemPrefab;
    protected Queue<T> items;

    protected T tempItem;

    protected Vector3 initialPosition;

    protected int initialCount;
    protected int createdItemCount;

    public void SetInitialPosition(Vector3 initialPosition)
    {
        // z is zeroed, so pooled items always rest on the z = 0 plane.
        initialPosition.z = 0;
        this.initialPosition = initialPosition;
    }

    public void Warm(int initialCount)
    {
        this.initialCount = initialCount;
        items = new Queue<T>();
        for (int i = 0; i < initialCount; i++)
        {
            items.Enqueue(CreateItem());
        }
    }

    public T CreateItem()
    {
        createdItemCount++;
        return Instantiate(itemPrefab, initialPosition, Quaternion.identity, itemContainer);
    }

    virtual public T GetItem()
    {
        if (items.Count > 0)
        {
            return items.Dequeue();
        }
        else
        {       
            // An empty pool returns null rather than creating a new item.
            return null;
        }
    }

    virtual public void ReturnItem(T item)
    {
        item.transform.position = initialPosition;
        items.Enqueue(item);
    }
}
