/*
 * Abstract base for challenge displays. Awake builds a handler for the view-toggle event and one
 * for the skip-button event, subscribes both and registers the view with ChallengeManager. The
 * manager sends the current challenge at once if it already exists, or from its own AwakeSingleton
 * otherwise. OnDestroy undoes all three steps with the same handler objects.
 */
using Alrenix.Framework.Events;
using UnityEngine;

namespace Alrenix.Module.Challenge
{
    /// <summary>
    /// Base of the challenge views. A view registers with the ChallengeManager and subscribes its
    /// toggle handlers in Awake, and leaves in OnDestroy.
    /// </summary>
    public abstract class ChallengeView : MonoBehaviour
    {
        /// <summary>
        /// These are kept as fields so OnDestroy unsubscribes delegates bound to the same objects;
        /// new handler instances would not match the subscriptions.
        /// </summary>
        private ToggleViewEnabledEventHandler toggleViewHandler;
        private ToggleSkipButtonEventHandler toggleSkipHandler;

        protected virtual void Awake()
        {
            toggleViewHandler = new ToggleViewEnabledEventHandler();
            toggleViewHandler.CreateEvent(this);
            toggleSkipHandler = new ToggleSkipButtonEventHandler(this);
            GameEventManager.Instance.Subscribe(ChallengeManager.ToggleViewEvent, toggleViewHandler.ExecuteEvent);
            GameEventManager.Instance.Subscribe(ChallengeManager.ToggleSkipEvent, toggleSkipHandler.ExecuteEvent);

            ChallengeManager.RegisterView(this);
        }

        protected virtual void OnDestroy()
        {
            GameEventManager.Instance.Unsubscribe(ChallengeManager.ToggleViewEvent, toggleViewHandler.ExecuteEvent);
            GameEventManager.Instance.Unsubscribe(ChallengeManager.ToggleSkipEvent, toggleSkipHandler.ExecuteEvent);

            ChallengeManager.UnregisterView(this);
        }

        public abstract void ToggleEnabled(bool value);

        public abstract void ToggleSkipButton(bool value);

        /// <summary>
        /// At run end, ChallengeManager passes negative progress for a single-run challenge that
        /// was not completed.
        /// </summary>
        public abstract void SetProgress(int challengeProgress, int challengeTarget, bool instant);

        public abstract void SetChallenge(string challengeText, int challengeNumber);

        public abstract void ShowInGameChallengeComplete();

        public abstract void ShowChallengeComplete();

        public abstract void ShowAllChallengesComplete();
    }
}
