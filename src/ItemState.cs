/// <summary>
/// Lifecycle stages of an item, declared in order from ItemInit to ItemDestroy.
/// </summary>
public enum ItemState
{
    ItemInit,
    ItemRun,
    ItemDestroy
}
