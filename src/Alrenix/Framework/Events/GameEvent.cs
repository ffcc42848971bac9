using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Alrenix.Framework.Events
{
    /// <summary>
    /// One named event: plain handlers called together, a priority list walked one handler per
    /// call, and a queue of pending args.
    /// </summary>
    public class GameEvent
    {
        private event EventHandler<GameEventArgs> NotifyEvent;
        List<EventPriority> priorityEventList;
        /// <summary>
        /// Index of the next priority handler. Only an initial NotifyPriority call resets it.
        /// </summary>
        int currentEventToCall;
        Queue<GameEventArgs> eventQueue;

        public GameEvent()
        {
            eventQueue = new Queue<GameEventArgs>();
            priorityEventList = new List<EventPriority>();
        }

        public bool IsPriorityEventFinished()
        {
            return currentEventToCall >= priorityEventList.Count;
        }

        public void Subscribe(EventHandler<GameEventArgs> notifyEvent)
        {
            NotifyEvent += notifyEvent;
        }

        public void SubscribeWithPriority(EventHandler<GameEventArgs> notifyEvent, int priority)
        {
            priorityEventList.Add(new EventPriority(notifyEvent, priority));
            // List.Sort is not stable, so handlers with equal priority may run in either order.
            priorityEventList.Sort(delegate(EventPriority a, EventPriority b)
            {
                return (a.Priority.CompareTo(b.Priority));
            });
        }

        public void Notify(GameEventArgs args)
        {
            if (NotifyEvent != null)
            {
                // Sender is always null, so handlers must read everything from args.
                NotifyEvent(null, args);
            }
        }

        public void NotifyPriority(GameEventArgs args, bool isInitialNotify)
        {
            if (isInitialNotify)
            {
                currentEventToCall = 0;
            }

            if (priorityEventList.Count >= 0 && currentEventToCall < priorityEventList.Count)
            {
                EventPriority ep = priorityEventList[currentEventToCall];
                if (ep != null)
                {
                    // The index advances before the call. A handler that calls back into
                    // NotifyPriority therefore reaches the next subscriber, not itself.
                    currentEventToCall++;
                    ep.NotifyEvent(null, args);
                }

            }
        }

        /// <summary>
        /// Places the argument on the back of the queue.
        /// </summary>
        public void Enqueue(GameEventArgs args)
        {
            eventQueue.Enqueue(args);
        }

        /// <summary>
        /// Notifies all args currently in the queue one by one.
        /// </summary>
        public void DequeueAll()
        {
            // Count is captured first, so args enqueued by handlers during this loop wait for a
            // later call.
            int count = eventQueue.Count;
            for (int i = 0; i < count; i++)
            {
                DequeueFirst();
            }
            
        }

        /// <summary>
        /// Notifies the argument on the front of the queue, if there is one.
        /// </summary>
        public void DequeueFirst()
        {
            if (eventQueue.Count > 0)
            {
                GameEventArgs args = eventQueue.Dequeue();
                // Null args are dropped without notifying.
                if (args != null)
                {
                    Notify(args);
                }
            }
        }

        /// <summary>
        /// Returns the front item without dequeueing it.
        /// </summary>
        public GameEventArgs PeekFirst()
        {
            if (eventQueue.Count > 0)
            {
                GameEventArgs args = eventQueue.Peek();
                if (args != null)
                {
                    return args;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the front item.
        /// </summary>
        public void RemoveFirst()
        {
            if (eventQueue.Count > 0)
            {
                eventQueue.Dequeue();
            }
        }

        /// <summary>
        /// Repeatedly dequeues until the last element is at the front, then notifies it.
        /// </summary>
        public void DequeueLast()
        {
            int count = eventQueue.Count;
            // All but the last item are discarded without notifying. For example, with 4 queued, 3
            // are dropped and the 4th is notified.
            for (int i = 0; i < count - 1; i++)
            {
                eventQueue.Dequeue();
            }
            DequeueFirst();
        }

        /// <summary>
        /// Returns the last element by moving every element into a new queue.
        /// This rebuilds the queue but preserves its order. Computationally expensive!
        /// </summary>
        public GameEventArgs PeekLast()
        {
            Queue<GameEventArgs> tempQueue = new Queue<GameEventArgs>();

            int count = eventQueue.Count;
            if (count > 0)
            {
                for (int i = 0; i < count - 1; i++)
                {
                    tempQueue.Enqueue(eventQueue.Dequeue());
                }
                GameEventArgs args = eventQueue.Dequeue();
                tempQueue.Enqueue(args);

                eventQueue = tempQueue;

                return args;
            }

            return null;

        }

        /// <summary>
        /// Clears the queue.
        /// </summary>
        public void EmptyQueue()
        {
            eventQueue.Clear();
        }

        public bool Unsubscribe(EventHandler<GameEventArgs> notifyEvent)
        {
            NotifyEvent -= notifyEvent;

            // Reports empty only when no plain or priority handlers remain and nothing is queued,
            // because the manager removes the event when this returns true.
            if (NotifyEvent == null && eventQueue.Count < 1 && priorityEventList.Count < 1)
            {
                return true;
            }

            return false;
        }

        public bool UnsubscribeWithPriority(EventHandler<GameEventArgs> notifyEvent)
        {
            // Removes only the first entry with this handler, so a handler subscribed twice keeps
            // its other entry.
            EventPriority ep = priorityEventList.Find(x => x.NotifyEvent == notifyEvent);
            if (ep != null)
            {
                priorityEventList.Remove(ep);
            }

            // Plain handlers and queued args also keep the event from reporting empty.
            if (priorityEventList.Count < 1 && NotifyEvent == null && eventQueue.Count < 1)
            {
                return true;
            }
            return false;
        }


    }
}
