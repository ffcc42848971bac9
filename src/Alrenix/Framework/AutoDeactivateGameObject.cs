using UnityEngine;

namespace Alrenix.Framework
{
    /// <summary>
    /// Tells the gameobject it's on to forcefully deactivate itself after a time, usefull for particles.
    /// </summary>
    public class AutoDeactivateGameObject : MonoBehaviour
    {
        /// <summary>
        /// Seconds after enabling until the object hides itself; zero hides it on the next Invoke
        /// check.
        /// </summary>
        public float activateAfterSeconds;
        private void OnEnable()
        {
            Invoke("Disable", activateAfterSeconds);
        }

        /// <summary>
        /// A pending Disable is cancelled so it cannot hide the object after it is re-enabled.
        /// </summary>
        private void OnDisable()
        {
            CancelInvoke("Disable");
        }

        void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}
