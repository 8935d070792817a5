/*
 * Payload-free event that carries no result, so any accept-or-decline answer has to travel in a
 * separate event.
 */
using GameFramework.Event;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 通知战斗游戏复活，先开UI，然后玩家根据eventhandle中是IsOK来动态复活
    /// </summary>
    public class GameReliveUIEventArgs : GameEventArgs
    {
        public GameReliveUIEventArgs()
        {
        }

        public override void Clear()
        {
        }

        public override int Id
        {
            get { return EventId; }
        }

        public static readonly int EventId = typeof(GameReliveUIEventArgs).GetHashCode();
    }
}
