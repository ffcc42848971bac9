/*
 * Fills an animation activator's animator array at runtime from scene object names, and stops
 * those animators for this object when it is disabled.
 */
using Alrenix.Framework.Interface;
using UnityEngine;


namespace Alrenix.Framework
{
    public class LoadAnimationRuntime : MonoBehaviour
    {
        public string [] objectNames;
        public AlrenixAnimationActivator activator;

        public GameObject AnimationHandler;
        

        /// <summary>
        /// Each name must match an active scene object with a AlrenixMultiAnimator, or Find or
        /// GetComponent fails.
        /// </summary>
        void Awake()
        {
            // Replaces any array already on the activator with one sized to the name list.
            activator.multiAnimations = new AlrenixMultiAnimator[objectNames.Length];
            for (int i = 0; i < objectNames.Length; i++)
            {
                activator.multiAnimations[i] = GameObject.Find(objectNames[i]).GetComponent<AlrenixMultiAnimator>();
            }
        }

        void OnDisable()
        {
            // Relies on Awake having filled the array in the same order as objectNames.
            for (int i = 0; i < objectNames.Length; i++)
            {
                activator.multiAnimations[i].StopAnimating(gameObject);
            }
        }
    }
}
