/*
 * The client's event bus. Handlers register under an int id (or an id enum, taken by its number)
 * and get a ClientEvent with the pushed arguments. PushImmediateEvent, and PushEvent with
 * immediate true, call the handlers at once; PushEvent otherwise queues the event, and the
 * manager's Update calls its handlers once the given delay (seconds) has passed.
 * Handlers run in registration order over a copy of the list, so a handler may register or
 * unregister during the call.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.ClientEvents
{
    public class ClientEventManager : MonoBehaviourSingle<ClientEventManager>
    {
        public delegate void EventDelegate(ClientEvent eve);

        /// <summary>
        /// Editor level file events, pushed by LevelData (60001-60099: the editor's ids).
        /// </summary>
        public enum EventType
        {
            LevelLoad = 60001,
            LevelSave = 60002,
        }

        private class QueuedEvent
        {
            public int id;
            public float delay;
            public object[] args;
        }

        private readonly Dictionary<int, List<EventDelegate>> _handlers = new Dictionary<int, List<EventDelegate>>();
        private List<QueuedEvent> _queue = new List<QueuedEvent>();

        public void RegisterEvent(int eventId, EventDelegate handler)
        {
            List<EventDelegate> list;
            if (!_handlers.TryGetValue(eventId, out list))
            {
                list = new List<EventDelegate>();
                _handlers.Add(eventId, list);
            }
            list.Add(handler);
        }

        public void RegisterEvent(Enum eventId, EventDelegate handler)
        {
            RegisterEvent(Convert.ToInt32(eventId), handler);
        }

        /// <summary>
        /// Removes the handler's first registration under the id, or all of them when removeAll is true.
        /// </summary>
        public void UnRegisterEvent(int eventId, EventDelegate handler, bool removeAll = false)
        {
            List<EventDelegate> list;
            if (!_handlers.TryGetValue(eventId, out list))
            {
                return;
            }
            if (removeAll)
            {
                list.RemoveAll(h => h == handler);
            }
            else
            {
                list.Remove(handler);
            }
        }

        public void UnRegisterEvent(Enum eventId, EventDelegate handler, bool removeAll = false)
        {
            UnRegisterEvent(Convert.ToInt32(eventId), handler, removeAll);
        }

        /// <summary>
        /// Queues the event with no delay: it is dispatched by the manager's next Update.
        /// </summary>
        public void PushEvent(int eventId, params object[] args)
        {
            PushEvent(eventId, false, 0f, args);
        }

        public void PushEvent(Enum eventId, params object[] args)
        {
            PushEvent(Convert.ToInt32(eventId), false, 0f, args);
        }

        /// <summary>
        /// immediate true dispatches now and ignores delay; false queues the event for delay seconds.
        /// </summary>
        public void PushEvent(int eventId, bool immediate, float delay = 0f, params object[] args)
        {
            if (immediate)
            {
                PushImmediateEvent(eventId, args);
                return;
            }
            _queue.Add(new QueuedEvent { id = eventId, delay = delay, args = args });
        }

        public void PushEvent(Enum eventId, bool immediate, float delay = 0f, params object[] args)
        {
            PushEvent(Convert.ToInt32(eventId), immediate, delay, args);
        }

        public void PushImmediateEvent(int eventId, params object[] args)
        {
            List<EventDelegate> list;
            if (!_handlers.TryGetValue(eventId, out list) || list.Count == 0)
            {
                return;
            }
            ClientEvent eve = new ClientEvent(args);
            EventDelegate[] handlers = list.ToArray();
            for (int i = 0; i < handlers.Length; i++)
            {
                handlers[i](eve);
            }
        }

        public void PushImmediateEvent(Enum eventId, params object[] args)
        {
            PushImmediateEvent(Convert.ToInt32(eventId), args);
        }

        /// <summary>
        /// The due events leave the queue before their handlers run, so an event queued by a handler
        /// waits for a later frame.
        /// </summary>
        private void Update()
        {
            if (_queue.Count == 0)
            {
                return;
            }
            float deltaTime = Time.deltaTime;
            List<QueuedEvent> pending = _queue;
            _queue = new List<QueuedEvent>();
            List<QueuedEvent> due = new List<QueuedEvent>();
            for (int i = 0; i < pending.Count; i++)
            {
                pending[i].delay -= deltaTime;
                if (pending[i].delay <= 0f)
                {
                    due.Add(pending[i]);
                }
                else
                {
                    _queue.Add(pending[i]);
                }
            }
            for (int i = 0; i < due.Count; i++)
            {
                PushImmediateEvent(due[i].id, due[i].args);
            }
        }
    }
}
