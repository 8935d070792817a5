/*
 * Event asking the battle UI to refresh. It carries an untyped userData payload that handlers must
 * cast back to whatever type the sender put in.
 */
using GameFramework.Event;
using UnityEngine;

namespace BralaVik
{
    public class BattleUIRefreshEventArgs : GameEventArgs
    {
        public BattleUIRefreshEventArgs(object userData)
        {
            this.userData = userData;
        }

        //刷新深度和位置 UIPointInfo
        /// <summary>
        /// 战斗UI的刷新
        /// </summary>
        public object userData { get; set; }

        /// <summary>
        /// Clear leaves userData untouched.
        /// </summary>
        public override void Clear()
        {
        }

        public override int Id
        {
            get { return EventId; }
        }
        
        public static readonly int EventId = typeof(BattleUIRefreshEventArgs).GetHashCode();
    }
}
