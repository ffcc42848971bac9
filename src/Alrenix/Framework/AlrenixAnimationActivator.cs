/*
 * Runs a set of AlrenixMultiAnimator entries on this object as one animation and relays their
 * start and finish events. Each enable, and each DoAnimate variant, asks every multi animator for
 * this object's wrapper through CreateAnimation. It passes the local curve offset, delay and
 * duration, then calls the matching animate method. Disabling calls Disable on each entry. Start,
 * which Unity runs after the first OnEnable, hooks the wrappers' events to LerpStarted and
 * LerpFinished, and these invoke this component's own OnStarted and OnFinished.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Alrenix.Framework
{
    /// <summary>
    /// Drives several AlrenixMultiAnimator entries on one object and forwards the started and
    /// finished events of their wrappers.
    /// </summary>
    public class AlrenixAnimationActivator : AlrenixAnimation
    {

        /// <summary>
        /// Invoked when the animation is started
        /// </summary>
        [SerializeField]
        public customEvent OnStarted;
        /// <summary>
        /// Invoked when the animation is finished
        /// </summary>
        [SerializeField]
        public customEvent OnFinished;

        /// <summary>
        /// Must be assigned before the object is enabled, because OnEnable and OnDisable read its
        /// Length. An empty array turns every method here into a no-op.
        /// </summary>
        [SerializeField]
        [Tooltip("The multiplied animations you want to use for this gameObject.")]
        public AlrenixMultiAnimator[] multiAnimations;
        [SerializeField]
        [Tooltip("The curve offset you want to use for this game object's animation, when using this it will override the curve offset of the base animation.")]
        public float curveOffset;
        [SerializeField]
        [Tooltip("The delay you want to use for this game object's animation, when using this it will override the delay of the base animation.")]
        public float delay;
        [SerializeField]
        [Tooltip("The duration you want to use for this game object's animation, when using this it will override the duration of the base animation.")]
        public float duration;
        [SerializeField]
        [Tooltip("Whether to start the animation when this gameObject is activated")]
        public bool OnEnabledForward;
        [SerializeField]
        [Tooltip("Whether to start the animation backwards when this gameObject is activated")]
        public bool OnEnabledBackwards;

        /// <summary>
        /// AlrenixAnimationWrapper is the type CreateAnimation returns for this object; wrappers
        /// holds one entry per multi animator, in the same order.
        /// </summary>
        AlrenixAnimationWrapper tempLerp;
        AlrenixAnimationWrapper[] wrappers;

        /// <summary>
        /// Listeners attach to the wrappers array, filled by OnEnable, which runs before
        /// Start. Each multi animator keeps one wrapper for this object, so the wrappers of later
        /// calls are the same ones and keep their listeners.
        /// </summary>
        private void Start()
        {
            // Each event is hooked only when the matching UnityEvent exists, because LerpStarted
            // and LerpFinished invoke it without a null check. Wrappers that are null or lack the
            // event are skipped.
            if (OnStarted != null)
            {
                for (int i = 0; i < wrappers.Length; i++)
                {
                    if (wrappers[i] != null && wrappers[i].OnStarted != null)
                        wrappers[i].OnStarted.AddListener(LerpStarted);
                }
            }

            if (OnFinished != null)
            {
                for (int i = 0; i < wrappers.Length; i++)
                {
                    if (wrappers[i] != null && wrappers[i].OnFinished != null)
                        wrappers[i].OnFinished.AddListener(LerpFinished);
                }
            }
        }

        private void OnEnable()
        {
            // Recreated on every enable and filled with this object's wrapper from each multi
            // animator.
            wrappers = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                wrappers[i] = multiAnimations[i].CreateAnimation(gameObject, curveOffset, delay, duration);
                // If both OnEnabledForward and OnEnabledBackwards are set, each entry gets Animate
                // and then AnimateBackwards in the same enable.
                if (OnEnabledForward)
                    multiAnimations[i].Animate(gameObject);
                if (OnEnabledBackwards)
                    multiAnimations[i].AnimateBackwards(gameObject);
            }
        }

        /// <summary>
        /// The wrappers array is left as it is here and rebuilt on the next enable or DoAnimate
        /// call.
        /// </summary>
        private void OnDisable()
        {
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                multiAnimations[i].Disable(gameObject);
            }
        }

        /// <summary>
        /// These only relay, so what actually happens on start or finish is set on OnStarted and
        /// OnFinished.
        /// </summary>
        void LerpStarted()
        {
            OnStarted.Invoke();
        }

        void LerpFinished()
        {
            OnFinished.Invoke();
        }

        /// <summary>
        /// Rebuilds the wrappers array with the configured values, as OnEnable does. The DoAnimate
        /// variants differ only in which multi animator method they call.
        /// </summary>
        public override void DoAnimate()
        {
            wrappers = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                wrappers[i] = multiAnimations[i].CreateAnimation(gameObject, curveOffset, delay, duration);
                multiAnimations[i].Animate(gameObject);
            }
        }

        public override void DoAnimateBackwards()
        {
            wrappers = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                wrappers[i] = multiAnimations[i].CreateAnimation(gameObject, curveOffset, delay, duration);
                multiAnimations[i].AnimateBackwards(gameObject);
            }
        }

        public override void DoAnimateWithoutDelay()
        {
            wrappers = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                wrappers[i] = multiAnimations[i].CreateAnimation(gameObject, curveOffset, delay, duration);
                multiAnimations[i].AnimateWithoutDelay(gameObject);
            }
        }

        public override void DoAnimateBackwardsWithoutDelay()
        {
            wrappers = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                wrappers[i] = multiAnimations[i].CreateAnimation(gameObject, curveOffset, delay, duration);
                multiAnimations[i].AnimateBackwardsWithoutDelay(gameObject);
            }
        }

        /// <summary>
        /// The parameter shadows the field, so this.delay is needed to keep the configured delay
        /// for CreateAnimation. The new value goes only to AnimateBackwardsWithNewDelay. Example:
        /// with the field at 0.5 and an argument of 2, the wrapper is created with 0.5 and 2 is
        /// passed to the backwards call.
        /// </summary>
        public override void DoAnimateBackwardsWithNewDelay(float delay)
        {
            wrappers = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                wrappers[i] = multiAnimations[i].CreateAnimation(gameObject, curveOffset, this.delay, duration);
                multiAnimations[i].AnimateBackwardsWithNewDelay(gameObject, delay);
            }
        }

        /// <summary>
        /// A serializable, parameterless UnityEvent subclass, so Unity stores OnStarted and
        /// OnFinished as fields and lets them be wired in the Inspector.
        /// </summary>
        [System.Serializable]
        public class customEvent : UnityEvent
        {
        }
    }
}
