using UnityEngine;

namespace Alrenix.Framework
{
    /// <summary>
    /// Base class to define how to animate the game object, can be used for fancy effects and/or destroying objects.
    /// </summary>
    public class AlrenixAnimation : MonoBehaviour
    {
        /// <summary>
        /// Call an animation on this gameobject
        /// </summary>
        public virtual void DoAnimate() { }

        /// <summary>
        /// Call an animation in reverse on this gameobject
        /// </summary>
        public virtual void DoAnimateBackwards() { }

        /// <summary>
        /// Call an animation on this gameobject without delay
        /// </summary>
        public virtual void DoAnimateWithoutDelay() { }

        /// <summary>
        /// Call an animation in reverse on this gameobject without delay
        /// </summary>
        public virtual void DoAnimateBackwardsWithoutDelay() { }

        /// <summary>
        /// The given delay is meant to replace the configured delay for this call only.
        /// </summary>
        public virtual void DoAnimateBackwardsWithNewDelay(float delay) { }
    }
}
