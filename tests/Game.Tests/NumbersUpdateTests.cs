/*
 * Exercises the NumbersUpdate counter by driving frames and simulated seconds, then reading the
 * display and change-label texts. The constructor resets the engine and creates an inactive
 * 'Increase' label before any counter exists. Each test then calls MakeCounter, which puts a Text
 * and a NumbersUpdate on one object and wires that label in as the change display. The tests cover
 * an animated slide toward the target, hidden and immediate jumps with rounding, and a count that
 * waits on the start and end clips of an attached animator object.
 */
using Alrenix.Framework;
using Alrenix.Framework.Interface;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class NumbersUpdateTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each fact, so these fields never carry over between
        /// tests.
        /// </summary>
        Text text, label;
        NumbersUpdate counter;

        public NumbersUpdateTests()
        {
            Engine.Reset();
            GameObject labelObject = new GameObject("Increase");
            label = labelObject.AddComponent<Text>();
            labelObject.SetActive(false);
        }

        /// <summary>
        /// The same object is given as both animationObject and animateOutObject, so one animator
        /// plays both the 'in' and 'out' clips. With null, the counter counts without waiting, as
        /// the first test relies on. The final RunFrame lets the new components initialize before a
        /// test calls SetNumber.
        /// </summary>
        void MakeCounter(GameObject animationObject = null)
        {
            GameObject go = new GameObject("Counter");
            text = go.AddComponent<Text>();
            counter = go.AddComponent<NumbersUpdate>();
            counter.prefix = "$";
            counter.numberIncreaseDisplay = label;
            counter.animationObject = counter.animateOutObject = animationObject;
            counter.animationStart = "in";
            counter.animationEnd = "out";
            Engine.RunFrame();
        }

        [Fact]
        public void IntSlidesToTheTargetAndLabelsTheSignedChange()
        {
            MakeCounter();

            counter.SetNumber(100);
            Assert.Equal("+$100", label.text);
            Assert.True(label.gameObject.activeSelf);
            Engine.RunSeconds(0.25f);
            // Substring(1) drops the '$' prefix. A quarter second in, the shown value must be
            // partway to 100, between 30 and 70.
            int shown = int.Parse(text.text.Substring(1));
            Assert.InRange(shown, 30, 70);
            Engine.RunSeconds(0.3f);
            Assert.Equal("$100", text.text);

            counter.SetNumber(40);
            // The label shows the signed change 40 - 100 = -60 after the prefix, while the earlier
            // positive change got a leading '+'.
            Assert.Equal("$-60", label.text);
            // Overwriting the label and then setting the same value again checks that a zero
            // change leaves the label untouched.
            label.text = "unchanged";
            Engine.RunSeconds(0.6f);
            counter.SetNumber(40);
            Assert.Equal("$40", text.text);
            Assert.Equal("unchanged", label.text);
        }

        [Fact]
        public void HiddenAndImmediateFloatsJumpAndTheLabelShowsTheRoundedChange()
        {
            MakeCounter();

            counter.SetNumberImmediate(12.4f);
            Assert.Equal("$12", text.text);
            // Passing false shows no change label, and 20.6 is displayed as 21, rounded to the
            // nearest whole number.
            counter.SetNumber(20.6f, false);
            Engine.RunFrame();
            Assert.Equal("$21", text.text);
            Assert.False(label.gameObject.activeSelf);

            counter.SetNumberImmediate(10.6f);
            counter.SetNumber(12.4f);
            // The expected label is the difference of the rounded values, 12 - 11 = 1, not 1.8
            // rounded to 2, and here it carries no '+'.
            Assert.Equal("$1", label.text);
        }

        [Fact]
        public void CountingWaitsForTheStartAnimationAndThenPlaysTheEndAnimation()
        {
            GameObject badge = new GameObject("Badge");
            AlrenixAnimatorTests.Add(badge, AnimationType.Scale, 0.2f, w => w.scale = new Vector3(2, 2, 2)).animationId = "in";
            AlrenixAnimatorTests.Add(badge, AnimationType.Rotation, 0.2f, w => w.rotation = new Vector3(0, 0, 90)).animationId = "out";
            MakeCounter(badge);

            // With the badge attached, after 0.9 s the count has not begun and the scale is
            // untouched; by 2.1 s the 'in' scale clip has reached 2 and the count is done.
            counter.SetNumber(50);
            Engine.RunSeconds(0.9f);
            Assert.Equal("$0", text.text);
            Assert.Equal(1f, badge.transform.localScale.x);
            Engine.RunSeconds(1.2f);
            Assert.Equal("$50", text.text);
            Assert.Equal(2f, badge.transform.localScale.x);
            Engine.RunSeconds(0.5f);

            // The 'out' rotation clip plays after the count, and the change label is hidden again
            // once it ends.
            Assert.Equal(90f, badge.transform.localEulerAngles.z, 3);
            Assert.False(label.gameObject.activeSelf);

            // A new number while the last one is still counting waits for that count's end
            // animation, then counts on from where the display stood.
            counter.SetNumber(100);
            Engine.RunSeconds(1.3f);
            counter.SetNumber(200);
            Engine.RunSeconds(6f);
            Assert.Equal("$200", text.text);
        }
    }
}
