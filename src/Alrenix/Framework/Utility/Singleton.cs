using UnityEngine;

namespace Alrenix.Framework.Utility
{
    /// <summary>
    /// Base of the managers. The first live instance registers itself in Awake and only then runs
    /// AwakeSingleton, so AwakeSingleton can already reach Instance. A later copy destroys itself
    /// without taking over. Instance never creates one.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        /// <summary>
        /// The registered instance, or null when there is none or it has been destroyed.
        /// </summary>
        public static T Instance
        {
            get { return instance == null ? null : instance; }
        }

        public static bool InstanceExists()
        {
            return instance != null;
        }

        protected void Awake()
        {
            // A destroyed instance compares equal to null, so a newcomer after a scene reload
            // takes its place.
            if (instance != null && instance != this)
            {
                Destroy(this);
                return;
            }
            instance = (T)this;
            AwakeSingleton();
        }

        protected virtual void AwakeSingleton()
        {
        }
    }
}
