// Stand-in for GameFramework's GameEventArgs and UnityGameFramework.Runtime's EventComponent.
// Fire queues an event; the component's Update dispatches the queue in order (events fired by a
// handler meanwhile are dispatched in the same pass). An id may have
// many handlers; subscribing the same handler twice throws as the framework does. A dispatch
// calls the handlers subscribed when it starts (one added meanwhile waits for the next event, one
// removed meanwhile is still called). An event nobody handles is dropped.
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Event;

namespace GameFramework.Event
{
    public abstract class GameEventArgs : EventArgs
    {
        public abstract int Id
        {
            get;
        }

        public abstract void Clear();
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class EventComponent : GameFrameworkComponent
    {
        private readonly Dictionary<int, List<EventHandler<GameEventArgs>>> m_Handlers = new Dictionary<int, List<EventHandler<GameEventArgs>>>();
        private readonly Queue<KeyValuePair<object, GameEventArgs>> m_Events = new Queue<KeyValuePair<object, GameEventArgs>>();

        public void Subscribe(int id, EventHandler<GameEventArgs> handler)
        {
            if (handler == null)
            {
                throw new GameFrameworkException("Event handler is invalid.");
            }

            List<EventHandler<GameEventArgs>> handlers;
            if (!m_Handlers.TryGetValue(id, out handlers))
            {
                handlers = new List<EventHandler<GameEventArgs>>();
                m_Handlers.Add(id, handlers);
            }
            else if (handlers.Contains(handler))
            {
                throw new GameFrameworkException(string.Format("Event '{0}' not allow duplicate handler.", id));
            }

            handlers.Add(handler);
        }

        /// <summary>
        /// Like taking a handler out of a multicast delegate: one that is not there is ignored.
        /// </summary>
        public void Unsubscribe(int id, EventHandler<GameEventArgs> handler)
        {
            List<EventHandler<GameEventArgs>> handlers;
            if (m_Handlers.TryGetValue(id, out handlers))
            {
                handlers.Remove(handler);
            }
        }

        public void Fire(object sender, GameEventArgs e)
        {
            if (e == null)
            {
                throw new GameFrameworkException("Event is invalid.");
            }

            m_Events.Enqueue(new KeyValuePair<object, GameEventArgs>(sender, e));
        }

        private void Update()
        {
            while (m_Events.Count > 0)
            {
                KeyValuePair<object, GameEventArgs> e = m_Events.Dequeue();
                Dispatch(e.Key, e.Value);
            }
        }

        private void Dispatch(object sender, GameEventArgs e)
        {
            List<EventHandler<GameEventArgs>> handlers;
            if (!m_Handlers.TryGetValue(e.Id, out handlers))
            {
                return;
            }

            // The handlers of the moment the dispatch starts, as with a multicast delegate.
            foreach (EventHandler<GameEventArgs> handler in handlers.ToArray())
            {
                handler(sender, e);
            }
        }
    }
}
