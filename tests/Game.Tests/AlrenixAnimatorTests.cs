/*
 * Drives animator components by advancing a simulated engine clock, then checks transform values
 * and finish callbacks at chosen times. The constructor resets the engine, and Add and Multi build
 * configured animators on new game objects. Each test starts a play, runs the clock with
 * Engine.RunSeconds or Engine.RunFrame, and asserts where the animation stands. Scale targets
 * start from a local scale of 1. The finished field counts OnFinished calls for the current test
 * only, because xUnit builds a new instance for each test.
 */
using System;
using Alrenix.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The engine is shared static state, so the classes in the "Game" collection are run one after
    /// another rather than in parallel.
    /// </summary>
    [Collection("Game")]
    public class AlrenixAnimatorTests
    {
        /// <summary>
        /// Starts at 0 in every test because each test gets its own instance; listeners added by
        /// ScaleTo3 and the activator test add to it.
        /// </summary>
        int finished;

        public AlrenixAnimatorTests()
        {
            // Runs before every test, because xUnit constructs the class once per test.
            Engine.Reset();
        }

        // Adds an animator of the given kind to go (inactive until all are added), animating go itself.
        internal static AlrenixAnimator Add(GameObject go, AnimationType type, float duration, Action<AlrenixAnimationWrapper> setup)
        {
            bool active = go.activeSelf;
            // Deactivating first means the animator is only enabled at SetActive(active), after
            // setup has filled the wrapper; an object that was inactive stays inactive.
            go.SetActive(false);
            AlrenixAnimator animator = go.AddComponent<AlrenixAnimator>();
            animator.animationWrapper = new AlrenixAnimationWrapper { objectToLerp = go, animationType = type, duration = duration };
            setup(animator.animationWrapper);
            go.SetActive(active);
            return animator;
        }

        /// <summary>
        /// Scales the object from its starting scale of 1 up to 3 and counts each finished pass.
        /// </summary>
        AlrenixAnimator ScaleTo3(float duration, int loops, LoopType loopType)
        {
            return Add(new GameObject("Scaled"), AnimationType.Scale, duration, w =>
            {
                w.scale = new Vector3(3, 3, 3);
                w.amountOfLoops = loops;
                w.loopType = loopType;
                w.OnFinished.AddListener(() => finished++);
            });
        }

        static float X(AlrenixAnimator animator)
        {
            return animator.transform.localScale.x;
        }

        [Fact]
        public void OnePassReachesTheTargetOnceAndAReplayStartsOverFromTheStart()
        {
            AlrenixAnimator animator = ScaleTo3(0.5f, 1, LoopType.Restart);

            animator.DoAnimate();
            Engine.RunSeconds(0.25f);
            // At 0.25 s of a 0.5 s pass an even lerp from 1 to 3 gives 2; the range leaves room
            // for easing and frame steps.
            Assert.InRange(X(animator), 1.6f, 2.4f);
            // At 0.65 s in all the pass is over, so the scale sits at the target and exactly one
            // finish has been counted.
            Engine.RunSeconds(0.4f);
            Assert.Equal(3f, X(animator));
            Assert.Equal(1, finished);

            // Halfway through the replay the scale is back near 2, not held at 3, so a replay
            // starts over from scale 1.
            animator.DoAnimate();
            Engine.RunSeconds(0.25f);
            Assert.InRange(X(animator), 1.6f, 2.4f);
        }

        [Fact]
        public void YoyoLoopsPlayEachPassTheOtherWayThenStop()
        {
            // Pass one goes 1 to 3 in 0.2 s, and pass two goes back. At 0.3 s the object is 0.1 s
            // into the way back, near 2. After both passes it rests at 1, with one finish counted
            // per pass.
            AlrenixAnimator animator = ScaleTo3(0.2f, 2, LoopType.yoyo);

            animator.DoAnimate();
            Engine.RunSeconds(0.3f);
            Assert.InRange(X(animator), 1.5f, 2.5f);
            Engine.RunSeconds(1f);

            Assert.Equal(1f, X(animator));
            Assert.Equal(2, finished);
        }

        [Fact]
        public void EndlessLoopRunsUntilStoppedAndDisablingRestoresTheStart()
        {
            // A loop count of -1 repeats without end. Ten 0.1 s passes fit in 1.05 s, and the
            // range allows for frame steps.
            AlrenixAnimator animator = ScaleTo3(0.1f, -1, LoopType.Restart);

            animator.DoAnimate();
            Engine.RunSeconds(1.05f);
            Assert.InRange(finished, 8, 11);
            animator.StopAnimation();
            float stopped = X(animator);
            Engine.RunSeconds(0.3f);
            Assert.Equal(stopped, X(animator));
            // Stopping 0.05 s into a pass holds the scale where it was rather than resetting it;
            // only disabling the object puts it back to 1.
            Assert.NotEqual(1f, stopped);

            animator.gameObject.SetActive(false);
            Assert.Equal(1f, X(animator));
        }

        [Fact]
        public void FromAnimationShowsItsStartOnEnableAndWaitsItsDelay()
        {
            GameObject go = new GameObject("Dropped");
            AlrenixAnimator animator = Add(go, AnimationType.Position, 0.3f, w =>
            {
                w.animationPositionType = AnimationPositionType.Point;
                w.animationToOrFrom = ToOrFrom.FROM;
                w.position = new Vector3(0, 5, 0);
                w.startDelay = 0.3f;
            });
            // With FROM, enabling moves the object to the given point (y 5), and the play runs
            // back to where it stood (y 0).
            go.SetActive(true);
            Assert.Equal(5f, go.transform.position.y);

            animator.DoAnimate();
            Engine.RunSeconds(0.1f);
            // 0.1 s into the 0.3 s start delay, the object has not yet left y 5.
            Assert.Equal(5f, go.transform.position.y);
            Engine.RunSeconds(1f);

            Assert.Equal(0f, go.transform.position.y);
        }

        [Fact]
        public void AStartDelayIsWaitedInGameTime()
        {
            AlrenixAnimator animator = Add(new GameObject("Late"), AnimationType.Scale, 0.1f, w =>
            {
                w.scale = new Vector3(3, 3, 3);
                w.startDelay = 1f;
            });

            animator.DoAnimate();
            Engine.RunSeconds(0.95f);
            // At 0.95 s the 1 s delay is still running; by 1.25 s the delay and the 0.1 s pass are
            // both over.
            Assert.Equal(1f, X(animator));
            Engine.RunSeconds(0.3f);
            Assert.Equal(3f, X(animator));
        }

        // A multi animator on source that scales each object it is given to 3 (or pushes it, for Force).
        static AlrenixMultiAnimator Multi(AnimationType type, AnimationPositionType positionType = AnimationPositionType.None)
        {
            // The source carries both the multi animator and the animator it uses. The position
            // (0,0,4) matters only to the Force test.
            GameObject source = new GameObject("Source");
            AlrenixMultiAnimator multi = source.AddComponent<AlrenixMultiAnimator>();
            multi.animator = Add(source, type, 0.2f, w =>
            {
                w.scale = new Vector3(3, 3, 3);
                w.animationPositionType = positionType;
                w.position = new Vector3(0, 0, 4);
            });
            return multi;
        }

        [Fact]
        public void AnActivatorForwardsTheStartAndFinishOfEveryPlay()
        {
            GameObject target = new GameObject("Target");
            // The target is kept inactive while the activator is wired, then enabled, and one
            // frame is run so its start-up code sees multiAnimations.
            target.SetActive(false);
            AlrenixAnimationActivator activator = target.AddComponent<AlrenixAnimationActivator>();
            activator.multiAnimations = new[] { Multi(AnimationType.Scale) };
            int started = 0;
            activator.OnStarted.AddListener(() => started++);
            activator.OnFinished.AddListener(() => finished++);
            target.SetActive(true);
            Engine.RunFrame();

            activator.DoAnimate();
            Engine.RunSeconds(0.4f);
            // The forward play ends at scale 3 and the backward play returns it to 1, each
            // counting one start and one finish, so both counters reach 2.
            activator.DoAnimateBackwards();
            Engine.RunSeconds(0.4f);

            Assert.Equal(1f, target.transform.localScale.x);
            Assert.Equal(2, started);
            Assert.Equal(2, finished);
        }

        [Fact]
        public void StoppingAnotherObjectsForcedMoveStopsThatObject()
        {
            AlrenixMultiAnimator multi = Multi(AnimationType.Position, AnimationPositionType.Force);
            GameObject box = new GameObject("Box");
            box.AddComponent<Rigidbody>();

            // The box is a separate object handed to the source's multi animator, so stopping has
            // to reach the box itself. Its z staying put over the next 0.3 s shows this, and the
            // range shows it had moved part way.
            multi.Animate(box);
            Engine.RunSeconds(0.1f);
            multi.StopAnimating(box);
            float z = box.transform.position.z;
            Engine.RunSeconds(0.3f);

            Assert.InRange(z, 0.5f, 3.5f);
            Assert.Equal(z, box.transform.position.z);
        }

        [Fact]
        public void TriggersEnabledRightAfterADisableKeepTheirAnimation()
        {
            AlrenixMultiAnimator multi = Multi(AnimationType.Scale);
            // The trigger finds its animation by this object name, through animationStrings.
            multi.gameObject.name = "Pulse";
            GameObject button = new GameObject("Button");
            LoadAnimationRuntimeEventTrigger trigger = button.AddComponent<LoadAnimationRuntimeEventTrigger>();
            trigger.eventTrigger = button.AddComponent<EventTrigger>();
            trigger.types = new[] { EventTriggerType.PointerClick };
            trigger.animationStrings = new[] { "Pulse" };
            trigger.Enable();

            // Disable, one frame, then Enable again. The click callback invoked later with null
            // event data must still scale the button to 3.
            trigger.Disable();
            Engine.RunFrame();
            trigger.Enable();
            Engine.RunSeconds(0.2f);
            trigger.eventTrigger.triggers[0].callback.Invoke(null);
            Engine.RunSeconds(0.4f);

            Assert.Equal(3f, button.transform.localScale.x);
        }
    }
}
