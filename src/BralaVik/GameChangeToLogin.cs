/*
 * Event with no data that requests a return to login; the type alone identifies it, through an
 * EventId derived from the class's hash.
 */
using GameFramework.Event;
using UnityGameFramework.Runtime;

namespace BralaVik
{
    public class GameChangeToLogin : GameEventArgs
    {
        public GameChangeToLogin()
        {
            
        }
        
        public override void Clear()
        {
        }
        
        public override int Id
        {
            get { return EventId; }
        }
        
        public static readonly int EventId = typeof(GameChangeToLogin).GetHashCode();
    }
}
