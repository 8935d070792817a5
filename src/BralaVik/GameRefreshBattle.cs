/*
 * Event requesting a battle refresh. It carries an untyped public userData field that handlers
 * cast back and that senders can overwrite.
 */
using GameFramework.Event;
using UnityEngine;

namespace BralaVik
{
    public class GameRefreshBattle : GameEventArgs
    {
        public object userData;

        public GameRefreshBattle(object data)
        {
            userData = data;
        }

        public override void Clear()
        {
        }

        public override int Id
        {
            get { return EventId; }
        }

        public static readonly int EventId = typeof(GameRefreshBattle).GetHashCode();
    }
}
