/*
 * Event announcing that an item purchase succeeded. It carries the item's int id, which only the
 * constructor sets, through a private setter.
 */
using GameFramework.Event;

namespace BralaVik
{
    public class BuyItemSuccessEvent : GameEventArgs
    {

        public BuyItemSuccessEvent(int id)
        {
            itemId = id;
        }

        public int itemId { get; private set; }
        public override void Clear()
        {
        }

        public override int Id
        {
            get { return EventId; }
        }

        public static readonly int EventId = typeof(BuyItemSuccessEvent).GetHashCode();
    }
}
