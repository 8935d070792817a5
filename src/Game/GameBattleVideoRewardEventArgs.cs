/*
 * Payload-free event for a battle video reward; handlers recognize it only through the EventId
 * taken from its type's hash.
 */
using GameFramework.Event;

namespace Game
{  
    public class GameBattleVideoRewardEventArgs : GameEventArgs
    {
        public GameBattleVideoRewardEventArgs()
        {
        }
        
        public override void Clear()
        {
        }
        
        public override int Id
        {
            get { return EventId; }
        }
        
        public static readonly int EventId = typeof(GameBattleVideoRewardEventArgs).GetHashCode();
    }
}
