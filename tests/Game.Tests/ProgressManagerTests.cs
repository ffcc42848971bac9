/*
 * Tests ProgressManager with FixedProgress items whose fraction is set directly. The manager
 * averages the item fractions with equal weight and lists item names by SortPriority, highest
 * first. It writes a summary to its Text and notifies ProgressUpdate with the total in
 * thousandths. A changed fraction is not picked up until SetDirty is called. Two frames run before
 * the first asserts.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Progress;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A progress item whose fraction the test can change at will; its name is its ID.
    /// </summary>
    public class FixedProgress : ProgressItem
    {
        public ProgressFraction fraction;

        public override string GetName { get { return ID; } }

        protected override ProgressFraction GetProgress()
        {
            return fraction;
        }
    }

    [Collection("Game")]
    public class ProgressManagerTests
    {
        [Fact]
        public void TotalWeighsItemsEquallyListsThemByPriorityAndRecalculatesWhenDirty()
        {
            TestSupport.Fresh();
            Text text = TestSupport.Make<Text>();
            ProgressManager manager = TestSupport.Make<ProgressManager>(m => m.ProgressText = text);
            object[] heard = null;
            System.EventHandler<GameEventArgs> listener = (s, a) => heard = a.GetArgs();
            GameEventManager.Instance.Subscribe(ProgressManager.ProgressUpdate, listener);
            FixedProgress half = Item("Half", 1, 2, 0);
            Item("Full", 3, 3, 5);
            Item("None", 0, 4, 1);

            Engine.RunFrame();
            Engine.RunFrame();

            // Fractions 1/2, 3/3 and 0/4 average to (0.5 + 1 + 0) / 3 = 50%, not the pooled 4/9.
            Assert.Equal(50f, manager.ProgressPercentage, 3);
            Assert.Equal(new[] { "Full", "None", "Half" }, manager.ProgressItemNames);
            Assert.Equal("Progress: 50.00%\nFull: 100.00%\nNone: 0.00%\nHalf: 50.00%\n", text.text);
            // The event carries 500 out of 1000 for 50%.
            Assert.Equal(new object[] { 500, 1000 }, heard);

            half.fraction = new ProgressFraction(2, 2);
            Engine.RunFrame();
            // Changing a fraction alone leaves the total at 50%. After SetDirty it becomes (1 + 1
            // + 0) / 3 = 66.67%.
            Assert.Equal(50f, manager.ProgressPercentage, 3);
            manager.SetDirty();
            Engine.RunFrame();
            GameEventManager.Instance.Unsubscribe(ProgressManager.ProgressUpdate, listener);
            Assert.Equal(200f / 3f, manager.ProgressPercentage, 3);
        }

        [Fact]
        public void AFewPercentInAllShowAndSendTheFourPercentMinimum()
        {
            TestSupport.Fresh();
            ProgressManager manager = TestSupport.Make<ProgressManager>();
            object[] heard = null;
            System.EventHandler<GameEventArgs> listener = (s, a) => heard = a.GetArgs();
            GameEventManager.Instance.Subscribe(ProgressManager.ProgressUpdate, listener);
            Item("Few", 1, 50, 0);

            Engine.RunFrame();
            Engine.RunFrame();
            GameEventManager.Instance.Unsubscribe(ProgressManager.ProgressUpdate, listener);

            // 1/50 is 2%, but both the stored percentage and the event report the 4% floor, sent
            // as 40 out of 1000.
            Assert.Equal(4f, manager.ProgressPercentage, 3);
            Assert.Equal(new object[] { 40, 1000 }, heard);
        }

        static FixedProgress Item(string id, int divident, int divisor, int priority)
        {
            return TestSupport.Make<FixedProgress>(p =>
            {
                p.ID = id;
                p.SortPriority = priority;
                p.fraction = new ProgressFraction(divident, divisor);
            });
        }
    }
}
