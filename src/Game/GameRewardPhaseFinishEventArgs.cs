/*
 * Payload-free event marking a finished reward phase; subscribers match it only by the EventId
 * taken from its type's hash.
 */
using GameFramework.Event;

namespace Game
{  
    public class GameRewardPhaseFinishEventArgs : GameEventArgs
    {
        public GameRewardPhaseFinishEventArgs()
        {
        }
        
        public override void Clear()
        {
        }
        
        public override int Id
        {
            get { return EventId; }
        }
        
        public static readonly int EventId = typeof(GameRewardPhaseFinishEventArgs).GetHashCode();
    }
}
