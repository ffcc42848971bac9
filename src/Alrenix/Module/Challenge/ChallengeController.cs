using System;
using System.Collections.Generic;
using Alrenix.Framework.Events;

namespace Alrenix.Module.Challenge
{
    /// <summary>
    /// Holds the current challenge model and subscribes its handlers: the objective event, the
    /// conditions, and the completion check at the end of a run.
    /// </summary>
    public class ChallengeController
    {
        // Sent once by EndRun; the completion check runs on it.
        public const string RunEndEvent = "OnDeath";

        private ChallengeModel currentModel;

        private List<KeyValuePair<string, EventHandler<GameEventArgs>>> subscriptions = new List<KeyValuePair<string, EventHandler<GameEventArgs>>>();

        /// <summary>
        /// Null once every challenge is complete.
        /// </summary>
        public ChallengeModel GetCurrentModel()
        {
            return currentModel;
        }

        /// <summary>
        /// Drops the handlers of the previous model and subscribes those of the new one (if any).
        /// </summary>
        public void SetCurrentModel(ChallengeModel model)
        {
            foreach (KeyValuePair<string, EventHandler<GameEventArgs>> subscription in subscriptions)
            {
                GameEventManager.Instance.Unsubscribe(subscription.Key, subscription.Value);
            }
            subscriptions.Clear();

            currentModel = model;
            if (model == null)
            {
                return;
            }

            ChallengeData data = model.GetChallengeData();

            ObjectiveEventHandler objectiveHandler = new ObjectiveEventHandler();
            objectiveHandler.CreateEvent(model);
            Subscribe(data.objectiveEvent, objectiveHandler.ExecuteEvent);

            // Condition handlers come before the completion check, so a condition fired by the
            // run-end event itself counts.
            foreach (ChallengeCondition condition in data.conditions)
            {
                if (condition.type == ChallengeConditionType.Required)
                {
                    RequiredConditionEventHandler requiredHandler = new RequiredConditionEventHandler();
                    requiredHandler.CreateEvent(model);
                    Subscribe(condition.eventName, requiredHandler.ExecuteEvent);
                }
                else if (condition.type == ChallengeConditionType.Failure)
                {
                    Subscribe(condition.eventName, delegate { model.Fail(); });
                }
                else if (condition.type == ChallengeConditionType.During)
                {
                    model.SetDefaultProgressAllowed(false);
                    Subscribe(condition.eventName, delegate { model.ToggleProgressAllowed(true); });
                    Subscribe(condition.endEventName, delegate { model.ToggleProgressAllowed(false); });
                }
            }

            Subscribe(RunEndEvent, new OnCompletionCheckEventHandler(model).ExecuteEvent);
        }

        private void Subscribe(string eventName, EventHandler<GameEventArgs> handler)
        {
            GameEventManager.Instance.Subscribe(eventName, handler);
            subscriptions.Add(new KeyValuePair<string, EventHandler<GameEventArgs>>(eventName, handler));
        }
    }
}
