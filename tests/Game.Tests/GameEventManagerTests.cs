/*
 * Exercises the shared GameEventManager singleton through three paths: plain Notify, the priority
 * round and a per-event queue of args. In the priority round, NotifyWithPriority calls the lowest
 * priority and each NotifyCallback calls the next. Queued args are delivered only when dequeued.
 * Each test uses its own event name on the one Instance and records what handlers hear, in order.
 * The last tests check which leftovers keep an event alive.
 */
using System;
using System.Collections.Generic;
using Alrenix.Framework.Events;
using Alrenix.Framework.Events.Logging;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Classes in one xUnit collection never run in parallel, and these share
    /// GameEventManager.Instance.
    /// </summary>
    [Collection("Game")]
    public class GameEventManagerTests
    {
        GameEventManager events = GameEventManager.Instance;
        string name = TestSupport.Unique("Event");
        List<object> heard = new List<object>();

        EventHandler<GameEventArgs> Record(string tag)
        {
            // Record("a") hearing arg 1 adds the string "a1"; Record("") adds the string "1", not
            // the int.
            return (s, a) => heard.Add(tag + a.GetArg(0));
        }

        [Fact]
        public void NotifyReachesEveryHandlerAndAnUnknownNameIsKeptForLaterSubscribers()
        {
            // An unknown name still returns true, and this arg 0 is not replayed to the handlers
            // added next.
            Assert.True(events.Notify(name, new GameEventArgs(0)));
            events.Subscribe(name, Record("a"));
            events.Subscribe(name, Record("b"));

            events.Notify(name, new GameEventArgs(1));

            Assert.Equal(new object[] { "a1", "b1" }, heard);
        }

        [Fact]
        public void PriorityRoundCallsLowestFirstAndEachCallbackAdvancesOneHandler()
        {
            events.SubscribeWithPriority(name, Record("p5:"), 5);
            events.SubscribeWithPriority(name, Record("p1:"), 1);
            events.SubscribeWithPriority(name, Record("p3:"), 3);

            // Subscribed as 5, 1, 3, the round runs 1, 3, 5: each NotifyCallback passes its own
            // args to the next handler, and the third callback finds none left.
            events.NotifyWithPriority(name, new GameEventArgs(0));
            Assert.Equal(new object[] { "p1:0" }, heard);
            events.NotifyCallback(name, new GameEventArgs(1));
            events.NotifyCallback(name, new GameEventArgs(2));
            events.NotifyCallback(name, new GameEventArgs(3));
            Assert.Equal(new object[] { "p1:0", "p3:1", "p5:2" }, heard);

            // A new round restarts at priority 1.
            events.NotifyWithPriority(name, new GameEventArgs(4));
            Assert.Equal("p1:4", heard[3]);
        }

        [Fact]
        public void HandlerCallingBackChainsTheWholeRound()
        {
            EventHandler<GameEventArgs> chain = null;
            // Calling back from inside the handler runs priority 9 before this one returns, with
            // the same arg 7.
            chain = (s, a) => { heard.Add("chain"); events.NotifyCallback(name, a); };
            events.SubscribeWithPriority(name, chain, 0);
            events.SubscribeWithPriority(name, Record("last"), 9);

            events.NotifyWithPriority(name, new GameEventArgs(7));

            Assert.Equal(new object[] { "chain", "last7" }, heard);
        }

        [Fact]
        public void QueueKeepsOrderAndDequeuesNotifyOrDiscard()
        {
            events.Subscribe(name, Record(""));
            foreach (int i in new[] { 1, 2, 3, 4 })
                events.Enqueue(name, new GameEventArgs(i));

            // Peeking neither notifies nor removes: PeekFirst still gives 1 after PeekLast.
            Assert.Equal(1, events.PeekFirst(name).GetArg(0));
            Assert.Equal(4, events.PeekLast(name).GetArg(0));
            Assert.Equal(1, events.PeekFirst(name).GetArg(0));
            Assert.Empty(heard);

            // DequeueFirst delivers 1, RemoveFirst drops the next arg unheard, DequeueLast
            // delivers 4, and the test expects nothing left queued.
            events.DequeueFirst(name);
            events.RemoveFirst(name);
            events.DequeueLast(name);
            Assert.Equal(new object[] { "1", "4" }, heard);
            Assert.Null(events.PeekFirst(name));

            events.Enqueue(name, new GameEventArgs(5));
            // EmptyQueue drops 5 unheard, which leaves DequeueAll nothing to deliver.
            events.EmptyQueue(name);
            events.DequeueAll(name);
            Assert.Equal(2, heard.Count);
        }

        [Fact]
        public void DequeueAllNotifiesOnlyWhatWasQueuedWhenItStarted()
        {
            events.Subscribe(name, (s, a) => { heard.Add(a.GetArg(0)); if ((int)a.GetArg(0) < 10) events.Enqueue(name, new GameEventArgs(10)); });
            events.Enqueue(name, new GameEventArgs(1));
            events.Enqueue(name, new GameEventArgs(2));

            // Only 1 and 2 were queued when this call began. The 10s the handler enqueues wait for
            // the next DequeueAll, which enqueues no more because 10 is not under 10.
            events.DequeueAll(name);
            Assert.Equal(new object[] { 1, 2 }, heard);

            events.DequeueAll(name);
            Assert.Equal(new object[] { 1, 2, 10, 10 }, heard);
        }

        [Fact]
        public void UnsubscribingTheLastPlainHandlerKeepsThePrioritySubscribersAndTheLastOfAllRemovesTheEvent()
        {
            EventHandler<GameEventArgs> plain = Record("plain");
            EventHandler<GameEventArgs> prio = Record("prio");
            events.Subscribe(name, plain);
            events.SubscribeWithPriority(name, prio, 1);

            Assert.True(events.Unsubscribe(name, plain));
            // Without the plain handler, plain Notify reaches nobody, but the priority round still
            // reaches prio.
            events.NotifyWithPriority(name, new GameEventArgs(0));
            events.Notify(name, new GameEventArgs(0));
            Assert.Equal(new object[] { "prio0" }, heard);

            events.UnsubscribeWithPriority(name, prio);
            // With the last handler of either kind gone and nothing queued, the event is removed
            // and DequeueAll returns false.
            Assert.False(events.DequeueAll(name));
        }

        [Fact]
        public void QueuedArgsKeepTheEventAfterItsLastHandlerLeaves()
        {
            EventHandler<GameEventArgs> plain = Record("plain");
            events.Subscribe(name, plain);
            events.Enqueue(name, new GameEventArgs(3));

            // The queued 3 keeps the event after its only handler leaves.
            events.Unsubscribe(name, plain);

            Assert.Equal(3, events.PeekFirst(name).GetArg(0));
        }

        [Fact]
        public void UnsubscribeWithPriorityRemovesOneEntryAndTheLastKeepsPlainHandlersAndQueuedArgs()
        {
            EventHandler<GameEventArgs> prio = Record("p");
            events.SubscribeWithPriority(name, prio, 1);
            events.SubscribeWithPriority(name, prio, 2);
            events.Subscribe(name, Record("plain"));
            events.Enqueue(name, new GameEventArgs(1));

            // One call removes one of prio's two entries, at 1 and 2, so the round still reaches
            // it once.
            events.UnsubscribeWithPriority(name, prio);
            events.NotifyWithPriority(name, new GameEventArgs(0));
            Assert.Equal(new object[] { "p0" }, heard);

            // With the last priority entry gone, the queued 1 and the plain handler still keep the
            // event.
            events.UnsubscribeWithPriority(name, prio);
            Assert.Equal(1, events.PeekFirst(name).GetArg(0));
            events.Notify(name, new GameEventArgs(2));
            Assert.Equal(new object[] { "p0", "plain2" }, heard);
        }

        [Fact]
        public void TheDebugLoggerLetsQueueOperationsRunOnAnEmptyQueue()
        {
            TestSupport.Fresh();
            DebugEventLogger logger = TestSupport.Make<DebugEventLogger>();
            Engine.RunFrame();
            try
            {
                events.Subscribe(name, Record(""));

                // With the logger present, dequeuing from an empty queue returns true and peeking
                // returns null.
                Assert.True(events.DequeueFirst(name));
                Assert.Null(events.PeekFirst(name));
                Assert.Null(events.PeekLast(name));
                Assert.True(events.DequeueLast(name));
                events.Enqueue(name, new GameEventArgs(1));
                events.DequeueFirst(name);
                Assert.Equal(new object[] { "1" }, heard);
            }
            finally
            {
                // The logger is destroyed in finally so it outlives no test, even when an
                // assertion fails.
                UnityEngine.Object.DestroyImmediate(logger.gameObject);
            }
        }
    }
}
