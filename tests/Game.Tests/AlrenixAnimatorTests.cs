using System;
using Alrenix.Framework;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class AlrenixAnimatorTests
    {
        int finished;

        public AlrenixAnimatorTests()
        {
            Engine.Reset();
        }

        // Adds an animator of the given kind to go (inactive until all are added), animating go itself.
        internal static AlrenixAnimator Add(GameObject go, AnimationType type, float duration, Action<AlrenixAnimationWrapper> setup)
        {
            bool active = go.activeSelf;
            go.SetActive(false);
            AlrenixAnimator animator = go.AddComponent<AlrenixAnimator>();
            animator.animationWrapper = new AlrenixAnimationWrapper { objectToLerp = go, animationType = type, duration = duration };
            setup(animator.animationWrapper);
            go.SetActive(active);
            return animator;
        }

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
            Assert.InRange(X(animator), 1.6f, 2.4f);
            Engine.RunSeconds(0.4f);
            Assert.Equal(3f, X(animator));
            Assert.Equal(1, finished);

            animator.DoAnimate();
            Engine.RunSeconds(0.25f);
            Assert.InRange(X(animator), 1.6f, 2.4f);
        }

        [Fact]
        public void YoyoLoopsPlayEachPassTheOtherWayThenStop()
        {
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
            AlrenixAnimator animator = ScaleTo3(0.1f, -1, LoopType.Restart);

            animator.DoAnimate();
            Engine.RunSeconds(1.05f);
            Assert.InRange(finished, 8, 11);
            animator.StopAnimation();
            float stopped = X(animator);
            Engine.RunSeconds(0.3f);
            Assert.Equal(stopped, X(animator));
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
            go.SetActive(true);
            Assert.Equal(5f, go.transform.position.y);

            animator.DoAnimate();
            Engine.RunSeconds(0.1f);
            Assert.Equal(5f, go.transform.position.y);
            Engine.RunSeconds(1f);

            Assert.Equal(0f, go.transform.position.y);
        }
    }
}
