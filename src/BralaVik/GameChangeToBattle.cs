/*
 * Event requesting a switch to battle. It carries the level as an untyped object, so handlers must
 * cast LevelData to the type the sender used.
 */
using GameFramework.Event;
using BralaVik;
using UnityGameFramework.Runtime;

namespace BralaVik
{
    public class GameChangeToBattle : GameEventArgs
    {
        public GameChangeToBattle(object level)
        {
            LevelData = level;
        }

        public object LevelData { get; private set; }

        public override void Clear()
        {
        }

        public override int Id
        {
            get { return EventId; }
        }

        public static readonly int EventId = typeof(GameChangeToBattle).GetHashCode();
    }
}
