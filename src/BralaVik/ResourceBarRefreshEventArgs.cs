/*
 * Payload-free event asking the resource bar to refresh; because it carries no values, handlers
 * must fetch current data themselves.
 */
using GameFramework.Event;
using UnityEngine;


namespace BralaVik
{

    public class ResourceBarRefreshEventArgs : GameEventArgs
    {


        public ResourceBarRefreshEventArgs()
        {

        }

        public override void Clear()
        {
        }

        public override int Id
        {
            get { return EventId; }
        }

        public static readonly int EventId = typeof(ResourceBarRefreshEventArgs).GetHashCode();
    }
}
