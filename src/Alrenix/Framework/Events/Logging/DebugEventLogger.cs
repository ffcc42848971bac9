/*
 * Writes each GameEventManager operation to the Unity console. The component registers itself as a
 * logger in Start and removes itself in OnDestroy. Each override combines the event name with
 * either the formatted arguments or the handler's method.
 */
using UnityEngine;
using System;

namespace Alrenix.Framework.Events.Logging
{
    public class DebugEventLogger : GameEventLogger
    {
        // Use this for initialization
        void Start()
        {
            GameEventManager.Instance.AddLogger(this);
        }

        void OnDestroy()
        {
            // Removes itself only while a manager instance exists, mirroring the AddLogger call in
            // Start.
            if (GameEventManager.InstanceExists())
                GameEventManager.Instance.RemoveLogger(this);
        }

        // An empty queue hands on null args.
        static string ArgsText(GameEventArgs args)
        {
            // Queue and peek callbacks receive PeekFirst or PeekLast results, so an empty queue
            // logs e.g. "Event x dequeued first item with args: null" instead of calling
            // ArgsToString on null.
            return args != null ? args.ArgsToString() : "null";
        }

        public override void LogNotification(string eventName, GameEventArgs args)
        {
            // ArgsToString joins the entries as "Arg 0: a, Arg 1: b", so notifying with args (5,
            // "hi") logs "Notified x with args: Arg 0: 5, Arg 1: hi".
            Debug.Log("Notified " + eventName + " with args: " + args.ArgsToString());
        }

        public override void LogSubscription(string eventName, EventHandler<GameEventArgs> notifyEvent)
        {
            // Method is the handler's MethodInfo, whose string form is the method signature rather
            // than the object that owns it.
            Debug.Log("Subscribed to " + eventName + " by: " + notifyEvent.Method);
        }

        public override void LogUnsubscription(string eventName, EventHandler<GameEventArgs> notifyEvent)
        {
            Debug.Log("Unsubscribed from " + eventName + " by: " + notifyEvent.Method);
        }

        public override void LogEnqueue(string eventName, GameEventArgs args)
        {
            Debug.Log("Event " + eventName + " queued with args: " + ArgsText(args));
        }

        public override void LogDequeueFirst(string eventName, GameEventArgs args)
        {
            Debug.Log("Event " + eventName + " dequeued first item with args: " + ArgsText(args));
        }

        public override void LogDequeueLast(string eventName, GameEventArgs args)
        {
            // The args come from PeekLast, which the manager calls before DequeueLast runs.
            Debug.Log("Event " + eventName + " dequeued last item with args: " + ArgsText(args));
        }

        public override void LogDequeueAll(string eventName)
        {
            // No args are passed, because the manager logs once before notifying every queued
            // item.
            Debug.Log("Event " + eventName + " dequeued all items");
        }

        public override void LogPeekFirst(string eventName, GameEventArgs args)
        {
            Debug.Log("Event " + eventName + " peeked first item with args: " + ArgsText(args));
        }

        public override void LogPeekLast(string eventName, GameEventArgs args)
        {
            Debug.Log("Event " + eventName + " peeked last item with args: " + ArgsText(args));
        }

        public override void LogRemoveFirst(string eventName)
        {
            Debug.Log("Event " + eventName + " removed first item");
        }

        public override void LogEmptyQueue(string eventName)
        {
            Debug.Log("Event " + eventName + " removed all queued items");
        }

    }
}
