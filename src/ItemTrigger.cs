/// <summary>
/// Has only one member, so default(ItemTrigger) is ItemShield, which MainInfo stores.
/// </summary>
public enum ItemTrigger
{
    ItemShield
}
