/*
 * Pairs an event handler with an integer priority, so that GameEvent can keep its priority
 * handlers in a list sorted ascending by this number, lowest value first.
 */
using UnityEngine;
using System;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework.Events
{
    public class EventPriority
    {
        private int priority;
        private event EventHandler<GameEventArgs> notifyEvent;

        public EventPriority(EventHandler<GameEventArgs> notifyEvent, int priority)
        {
            this.notifyEvent = notifyEvent;
            this.priority = priority;
        }

        public int Priority { get { return priority; } }
        public EventHandler<GameEventArgs> NotifyEvent { get { return notifyEvent; } }
    }
}
