/*
 * Abstract base for a tracked progress source. Subclasses supply GetProgress and a name, and each
 * item adds itself to ProgressManager when it starts.
 */
using UnityEngine;

namespace Alrenix.Framework.Progress
{
    public abstract class ProgressItem : MonoBehaviour
    {
        [HideInInspector]
        public bool Enabled = true;

        [HideInInspector]
        public int SortPriority;

        public string ID = "(Unnamed progress item)";

        protected abstract ProgressFraction GetProgress();

        public ProgressFraction Progress
        {
            get { return GetProgress(); }
        }

        public abstract string GetName { get; }

        void Start()
        {
            // OnStart runs before the Enabled check, so a subclass can clear Enabled there to stay
            // unregistered.
            OnStart();
            if (Enabled)
                ProgressManager.Instance.AddProgressItem(this);
        }

        protected virtual void OnStart()
        {
            
        }
    }
}
