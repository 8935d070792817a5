/*
 * Event carrying a single yes-or-no result in IsOk, which is fixed at construction through a
 * private setter.
 */
using GameFramework.Event;

namespace Game
{  
    public class GameConfirmEventArgs : GameEventArgs
    {
        public GameConfirmEventArgs(bool isOk)
        {
            IsOk=isOk;
        }
        
        public bool IsOk { get; private set; }

        public override void Clear()
        {
        }
        
        public override int Id
        {
            get { return EventId; }
        }
        
        public static readonly int EventId = typeof(GameConfirmEventArgs).GetHashCode();
    }
}
