/*
 * Event that pairs an item id with a count. The public fields can be changed after construction,
 * while ItemID and Count only read them.
 */
using GameFramework.Event;
using UnityEngine;

namespace BralaVik
{
    public class BattleItemInvalidEvent : GameEventArgs
    {
        public int itemID;
        public int count;

        public BattleItemInvalidEvent(int itemID,int count)
        {
            this.itemID     = itemID;
            this.count      = count;
        }
        
        public override void Clear()
        {

        }

        public override int Id
        {
            get { return EventId; }
        }

        public int ItemID
        {
            get { return itemID; }
        }

        public int Count
        {
            get{ return count; }
        }
        /// <summary>
        /// Taken from the type's hash code when the class is first used, and returned by Id so that
        /// raised events and subscribers match.
        /// </summary>
        public static readonly int EventId = typeof(BattleItemInvalidEvent).GetHashCode();
    }
}
