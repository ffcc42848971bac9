using Alrenix.Framework.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Framework.Events
{
    /// <summary>
    /// Maps event names to GameEvent instances and forwards each operation. Every registered logger
    /// is called before the event itself.
    /// </summary>
    public class GameEventManager : SingletonClass<GameEventManager>
    {
        private Dictionary<string, GameEvent> eventDictionary = new Dictionary<string, GameEvent>();
        private List<GameEventLogger> loggers = new List<GameEventLogger>();

        /// <summary>
        /// Notifies all subscribers for this event.
        /// </summary>
        public bool Notify(string eventName, GameEventArgs args)
        {
            GameEvent tempEvent;
            // Loggers run before subscribers, so a log entry appears even when the event has no
            // handlers.
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    logger.LogNotification(eventName, args);
                }
                tempEvent.Notify(args);
                return true;
            }

            //Create events that try to notify, because things should still be able to subscribe later to get events
            eventDictionary.Add(eventName, new GameEvent());
            // The recursion ends after one step because the key now exists.
            return Notify(eventName, args);
        }

        /// <summary>
        /// Notifies subscribers with higher priority first.
        /// </summary>
        public bool NotifyWithPriority(string eventName, GameEventArgs args, bool isInitialNotify = true)
        {
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    logger.LogNotification(eventName, args);
                }
                // A non-initial call does nothing once every priority handler has run. An initial
                // call always restarts at the first handler.
                if (!tempEvent.IsPriorityEventFinished() || isInitialNotify)
                    tempEvent.NotifyPriority(args, isInitialNotify);
                return true;
            }

            //Create events that try to notify, because things should still be able to subscribe later to get events
            eventDictionary.Add(eventName, new GameEvent());
            // The retry drops isInitialNotify and uses the default true, so a NotifyCallback on an
            // unknown name starts a fresh round.
            return NotifyWithPriority(eventName, args);
        }

        /// <summary>
        /// Advances the round started by NotifyWithPriority to its next handler without resetting
        /// it.
        /// </summary>
        public bool NotifyCallback(string eventName, GameEventArgs args)
        {
            return NotifyWithPriority(eventName, args, false);
        }

        /// <summary>
        /// Adds an event to the queue.
        /// </summary>
        public bool Enqueue(string eventName, GameEventArgs args)
        {
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    logger.LogEnqueue(eventName, args);
                }
                tempEvent.Enqueue(args);
                return true;
            }

            //Create events that try to notify, because things should still be able to subscribe later to get events
            eventDictionary.Add(eventName, new GameEvent());
            return Enqueue(eventName, args);
        }

        /// <summary>
        /// Notifies the argument on the front of the queue, if there is one.
        /// </summary>
        public bool DequeueFirst(string eventName)
        {
            // Unlike Notify, Enqueue and Subscribe, the queue operations do not create a missing
            // event. They return false instead.
            bool doesEventExist = false;
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    // Logs the front args before they are removed. These are null when the queue
                    // is empty.
                    logger.LogDequeueFirst(eventName, tempEvent.PeekFirst());
                }
                tempEvent.DequeueFirst();
                doesEventExist = true;
            }
            return doesEventExist;
        }

        /// <summary>
        /// Returns the front item without dequeueing it.
        /// </summary>
        public GameEventArgs PeekFirst(string eventName)
        {
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    logger.LogPeekFirst(eventName, tempEvent.PeekFirst());
                }
                return tempEvent.PeekFirst();
            }
            return null;
        }

        /// <summary>
        /// Removes the first event without notifying it.
        /// </summary>
        public bool RemoveFirst(string eventName)
        {
            bool doesEventExist = false;
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    logger.LogRemoveFirst(eventName);
                }
                tempEvent.RemoveFirst();
                doesEventExist = true;
            }
            return doesEventExist;
        }

        /// <summary>
        /// Repeatedly dequeues until the last element is at the front, then notifies it.
        /// </summary>
        public bool DequeueLast(string eventName)
        {
            bool doesEventExist = false;
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    // PeekLast rebuilds the whole queue once per logger before DequeueLast walks
                    // it again.
                    logger.LogDequeueLast(eventName, tempEvent.PeekLast());
                }
                tempEvent.DequeueLast();
                doesEventExist = true;
            }
            return doesEventExist;
        }

        /// <summary>
        /// Returns the last element by moving every element into a new queue.
        /// This rebuilds the queue but preserves its order. Computationally expensive!
        /// </summary>
        public GameEventArgs PeekLast(string eventName)
        {
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    // Each logger triggers its own full rebuild, plus one more for the return
                    // value. With two loggers, the queue is rebuilt three times.
                    logger.LogPeekLast(eventName, tempEvent.PeekLast());
                }
                return tempEvent.PeekLast();
            }
            return null;
        }

        /// <summary>
        /// Removes all events in the queue.
        /// </summary>
        public bool EmptyQueue(string eventName)
        {
            bool doesEventExist = false;
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    logger.LogEmptyQueue(eventName);
                }
                tempEvent.EmptyQueue();
                doesEventExist = true;
            }
            return doesEventExist;
        }

        /// <summary>
        /// Notifies all events in the queue in order.
        /// </summary>
        public bool DequeueAll(string eventName)
        {
            bool doesEventExist = false;
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    logger.LogDequeueAll(eventName);
                }
                tempEvent.DequeueAll();
                doesEventExist = true;
            }
            return doesEventExist;
        }

        /// <summary>
        /// Subscribes the specified handler to the specified event.
        /// </summary>
        public bool Subscribe(string eventName, EventHandler<GameEventArgs> notifyEvent)
        {
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    logger.LogSubscription(eventName, notifyEvent);
                }
                tempEvent.Subscribe(notifyEvent);
                return true;
            }

            //Create events that try to subscribe, because things should still be able to notify later to subscribers
            eventDictionary.Add(eventName, new GameEvent());
            return Subscribe(eventName, notifyEvent);
        }

        /// <summary>
        /// Subscribes with priority
        /// </summary>
        public bool SubscribeWithPriority(string eventName, EventHandler<GameEventArgs> notifyEvent, int priority)
        {
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                foreach (GameEventLogger logger in loggers)
                {
                    logger.LogSubscription(eventName, notifyEvent);
                }
                tempEvent.SubscribeWithPriority(notifyEvent, priority);
                return true;
            }

            //Create events that try to subscribe, because things should still be able to notify later to subscribers
            eventDictionary.Add(eventName, new GameEvent());
            return SubscribeWithPriority(eventName, notifyEvent, priority);
        }

        /// <summary>
        /// Unsubscribes the specified handler.
        /// </summary>
        public bool Unsubscribe(string eventName, EventHandler<GameEventArgs> notifyEvent)
        {
            bool doesEventExist = false;
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                // Loggers hear of the unsubscription only when it leaves the event empty.
                bool isEmpty = tempEvent.Unsubscribe(notifyEvent);
                if (isEmpty)
                {
                    foreach (GameEventLogger logger in loggers)
                    {
                        logger.LogUnsubscription(eventName, notifyEvent);
                    }
                    // The entry is removed only when it holds no handlers or queued args. A later
                    // call with this name creates a fresh GameEvent.
                    eventDictionary.Remove(eventName);
                }
                // True means the name existed, not that the handler was found.
                doesEventExist = true;
            }
            return doesEventExist;
        }

        public bool UnsubscribeWithPriority(string eventName, EventHandler<GameEventArgs> notifyEvent)
        {
            bool doesEventExist = false;
            GameEvent tempEvent;
            if (eventDictionary.TryGetValue(eventName, out tempEvent))
            {
                bool isEmpty = tempEvent.UnsubscribeWithPriority(notifyEvent);
                if (isEmpty)
                {
                    foreach (GameEventLogger logger in loggers)
                    {
                        logger.LogUnsubscription(eventName, notifyEvent);
                    }
                    eventDictionary.Remove(eventName);
                }
                doesEventExist = true;
            }
            return doesEventExist;
        }

        /// <summary>
        /// Duplicates are not checked, so a logger added twice logs each call twice.
        /// </summary>
        public void AddLogger(GameEventLogger logger)
        {
            loggers.Add(logger);
        }

        public void RemoveLogger(GameEventLogger logger)
        {
            loggers.Remove(logger);
        }
    }
}
