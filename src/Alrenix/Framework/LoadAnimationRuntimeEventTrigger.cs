/*
 * Adds EventTrigger entries at runtime that look up a named scene object and start its
 * AlrenixMultiAnimator for this object when the event fires. Disable strips the listeners after a
 * few frames but keeps the entries, and Enable rebuilds everything from scratch.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

namespace Alrenix.Framework
{
    public class LoadAnimationRuntimeEventTrigger : MonoBehaviour
    {
        public EventTrigger eventTrigger;
        public GameObject AnimationHandler;
        public EventTriggerType[] types;
        public string [] animationStrings;

        void Awake()
        {
            for (int i = 0; i < animationStrings.Length; i++)
            {

                // Copy of i, so each callback captures its own index rather than the shared loop
                // variable.
                int index = i;

                EventTrigger.Entry entry = new EventTrigger.Entry();

                // types is paired with animationStrings by index, so it needs at least as many
                // entries.
                entry.eventID = types[i];
                entry.callback.AddListener(
                    (eventData) => {
                        // The object is found again each time the event fires, not once at setup.
                        GameObject.Find(animationStrings[index])
                            .GetComponent<AlrenixMultiAnimator>()
                            .Animate(this.gameObject); }
                    );
                eventTrigger.triggers.Add(entry);
            }
        }

        public void Disable()
        {
            StartCoroutine(DoDisableCoroutine());
        }

        void DoDisable()
        {
            foreach (EventTrigger.Entry entry in eventTrigger.triggers)
            {
                entry.callback.RemoveAllListeners();
            }
        }

        IEnumerator DoDisableCoroutine()
        {
            // Clearing happens only after five end-of-frame waits, and the entries stay in the
            // trigger with no listeners.
            for (int i = 0; i < 5; i++)
            {
                yield return new WaitForEndOfFrame();
            }
            foreach (EventTrigger.Entry entry in eventTrigger.triggers)
            {
                entry.callback.RemoveAllListeners();
            }
        }

        public void Enable()
        {
            // A pending Disable is cancelled so it cannot remove the rebuilt listeners. Clears
            // listeners and entries before Awake rebuilds them, so entries are not doubled.
            StopAllCoroutines();
            DoDisable();
            eventTrigger.triggers.Clear();
            Awake();
        }
    }
}
