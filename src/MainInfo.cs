/// <summary>
/// A value type, so copies are independent; by default ItemShield is ItemTrigger.ItemShield and
/// ShieldLife is zero.
/// </summary>
public struct MainInfo
{
    public ItemTrigger ItemShield;
    public int ShieldLife;
}
