/*
 * Event requesting a switch to the main screen; it carries one int level id that only the
 * constructor can set.
 */
using GameFramework.Event;
using BralaVik;
using UnityGameFramework.Runtime;

namespace BralaVik
{
    /// <summary>
    /// 变换到主界面
    /// </summary>
    public class GameChangeToMain : GameEventArgs
    {
        public GameChangeToMain(int levelid)
        {
            this.levelId    = levelid;
        }

        public int levelId { get; private set; }
        public override void Clear()
        {
        }
        
        public override int Id
        {
            get { return EventId; }
        }
        
        /// <summary>
        /// Computed once from the type's hash, so it stays the same within a session.
        /// </summary>
        public static readonly int EventId = typeof(GameChangeToMain).GetHashCode();
    }
}
