/*
 * Abstract Unity component whose callbacks GameEventManager calls on every registered logger
 * around each notify, subscribe, unsubscribe or queue operation; subclasses decide how to record
 * them.
 */
using UnityEngine;
using System;

namespace Alrenix.Framework.Events
{
	public abstract class GameEventLogger : MonoBehaviour
	{
		public abstract void LogNotification(string eventName, GameEventArgs args);
		public abstract void LogSubscription(string eventName, EventHandler<GameEventArgs> notifyEvent);
		/// <summary>
		/// The manager calls this only when the unsubscribe leaves the event with no handlers or
		/// queued args and removes it.
		/// </summary>
		public abstract void LogUnsubscription(string eventName, EventHandler<GameEventArgs> notifyEvent);
        public abstract void LogEnqueue(string eventName, GameEventArgs args);
        /// <summary>
        /// Receives the front item peeked before dequeueing, which is null for an empty queue.
        /// </summary>
        public abstract void LogDequeueFirst(string eventName, GameEventArgs args);
        public abstract void LogDequeueLast(string eventName, GameEventArgs args);
        public abstract void LogDequeueAll(string eventName);
        public abstract void LogPeekFirst(string eventName, GameEventArgs args);
        public abstract void LogPeekLast(string eventName, GameEventArgs args);
        public abstract void LogRemoveFirst(string eventName);
        public abstract void LogEmptyQueue(string eventName);
    }
}
