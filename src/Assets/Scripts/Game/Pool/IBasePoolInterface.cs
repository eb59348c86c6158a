/// <summary>
/// Pool contract: hand out an item and take one back.
/// </summary>
public interface IBasePoolInterface<T>
{
    T GetItem();

    void ReturnItem(T item);
}
