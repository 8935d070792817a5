/*
 * Event carrying only an int item id. The public itemID field and the ItemID property read the
 * same value.
 */
using GameFramework;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;

public class UseItemToGameEvent : GameEventArgs
{
    public int itemID;

    public UseItemToGameEvent(int itemID)
    {
        this.itemID = itemID;
    }
    
    public override void Clear()
    {
    }

    public int ItemID
    {
        get { return itemID; }
    }

    public override int Id
    {
        get { return EventId;}
    }

    public static readonly int EventId = typeof(UseItemToGameEvent).GetHashCode();
}
