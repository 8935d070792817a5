/*
 * Event carrying a DRItems data-table row. Item is a public field, so handlers see any later
 * change to it.
 */
using GameFramework;
using GameFramework.Event;
using BralaVik;
using UnityEngine;
using UnityGameFramework.Runtime;


public class UseItemEvenArgs : GameEventArgs
{
    public DRItems Item;

    public UseItemEvenArgs(DRItems item)
    {
        Item = item;
    }
    
    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId;}
    }

    public static readonly int EventId = typeof(UseItemEvenArgs).GetHashCode();
}
