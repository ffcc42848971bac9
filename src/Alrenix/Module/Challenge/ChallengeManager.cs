using System.Collections.Generic;
using Alrenix.Framework.Events;
using Alrenix.Framework.Saving;
using Alrenix.Framework.Utility;
using UnityEngine;

namespace Alrenix.Module.Challenge
{
    /// <summary>
    /// Keeps the current challenge number and progress (saved), builds the model through the
    /// controller, and feeds the registered views. At the end of a run a completed challenge shows
    /// its popup and the next one starts; a skip pays with a rewarded ad.
    /// </summary>
    public class ChallengeManager : Singleton<ChallengeManager>
    {
        // The views count to this many challenges ("challenge N/100").
        public const int ChallengeCount = 100;

        // Bool events for ToggleViewEnabledEventHandler and ToggleSkipButtonEventHandler.
        public const string ToggleViewEvent = "OnToggleChallengeView";
        public const string ToggleSkipEvent = "OnToggleChallengeSkip";

        public ChallengeSettings challengeSettings;

        public ChallengeController challengeController = new ChallengeController();

        // Priority of the "OnGameEnd" subscription.
        public int gameEndPriority;

        // Views may wake before the manager, so the list is static.
        private static List<ChallengeView> views = new List<ChallengeView>();

        // 1-based number of the current challenge; above ChallengeCount once all are complete.
        private int challengeNumber;

        private class ChallengeSaveKeys : SaveIdentifier
        {
            public static readonly SaveKeyPair ChallengeNumber = new SaveKeyPair("ChallengeModule__challengeNumber", SaveObjectType.Integer);
            public static readonly SaveKeyPair Progress = new SaveKeyPair("ChallengeModule__progress", SaveObjectType.Integer);
            public static readonly SaveKeyPair SecondaryProgress = new SaveKeyPair("ChallengeModule__secondaryProgress", SaveObjectType.Integer);
        }

        protected override void AwakeSingleton()
        {
            challengeNumber = Mathf.Max(1, SaveManager.Load<int>(ChallengeSaveKeys.ChallengeNumber.identifier));
            SetCurrentChallenge(SaveManager.Load<int>(ChallengeSaveKeys.Progress.identifier), SaveManager.Load<int>(ChallengeSaveKeys.SecondaryProgress.identifier));

            GameEventManager.Instance.Subscribe("OnGameStart", OnGameStart);
            GameEventManager.Instance.Subscribe("OnHandleSkipEvent", OnHandleSkipEvent);
            GameEventManager.Instance.SubscribeWithPriority("OnGameEnd", OnGameEnd, gameEndPriority);

            foreach (ChallengeView view in views)
            {
                UpdateView(view, true);
            }
        }

        public static void RegisterView(ChallengeView view)
        {
            views.Add(view);
            if (InstanceExists())
            {
                Instance.UpdateView(view, true);
            }
            // The round-end popup starts hidden; it hides once its animation is not playing.
            if (view is OnRundEndChallengePopup)
            {
                view.ToggleEnabled(false);
            }
        }

        public static void UnregisterView(ChallengeView view)
        {
            views.Remove(view);
        }

        public int GetChallengeNumber()
        {
            return challengeNumber;
        }

        public bool ExactChallengeIsCurrentlyComplete()
        {
            ChallengeModel model = challengeController.GetCurrentModel();
            return model != null && model.GetChallengeData().exact && model.IsCurrentlyComplete();
        }

        public bool ChallengeIsCurrentlyComplete()
        {
            ChallengeModel model = challengeController.GetCurrentModel();
            return model != null && model.IsCurrentlyComplete();
        }

        public bool ChallengeIsCompletable()
        {
            ChallengeModel model = challengeController.GetCurrentModel();
            return model != null && model.IsCompletable();
        }

        /// <summary>
        /// Builds the model of the current number, or none once every challenge is complete.
        /// </summary>
        private void SetCurrentChallenge(int progress, int secondaryProgress)
        {
            ChallengeModel model = null;
            if (challengeNumber <= ChallengeCount)
            {
                int index = (challengeNumber - 1) % challengeSettings.GetChallengesAmount();
                int iteration = (challengeNumber - 1) / challengeSettings.GetChallengesAmount() + 1;
                model = new ChallengeModel(challengeSettings.GetChallengeData(index), index, iteration, challengeNumber, progress, secondaryProgress);
            }
            challengeController.SetCurrentModel(model);
        }

        private void NextChallenge()
        {
            challengeNumber++;
            SetCurrentChallenge(0, 0);
            Save();
            foreach (ChallengeView view in views)
            {
                UpdateView(view, true);
            }
        }

        private void Save()
        {
            IChallengeModel model = challengeController.GetCurrentModel();
            SaveManager.Save<int>(challengeNumber, ChallengeSaveKeys.ChallengeNumber.identifier);
            SaveManager.Save<int>(model != null ? model.GetProgress() : 0, ChallengeSaveKeys.Progress.identifier);
            SaveManager.Save<int>(model != null ? model.GetSecondaryProgress() : 0, ChallengeSaveKeys.SecondaryProgress.identifier);
        }

        private void UpdateView(ChallengeView view, bool instant)
        {
            ChallengeModel model = challengeController.GetCurrentModel();
            if (model == null)
            {
                view.ShowAllChallengesComplete();
                return;
            }
            view.SetChallenge(model.GetDescription(), challengeNumber);
            view.SetProgress(model.GetProgress(), model.GetTarget(), instant);
        }

        private void OnGameStart(object sender, GameEventArgs args)
        {
            IChallengeModel model = challengeController.GetCurrentModel();
            if (model != null)
            {
                model.StartChallenge();
            }

            // The priority subscription is renewed every run, and stays a single entry.
            GameEventManager.Instance.UnsubscribeWithPriority("OnGameEnd", OnGameEnd);
            GameEventManager.Instance.SubscribeWithPriority("OnGameEnd", OnGameEnd, gameEndPriority);
        }

        /// <summary>
        /// End of a run: a completed challenge plays the popup and advances; otherwise the progress
        /// is shown and saved (a lost single-run attempt drains the bar). Then the next priority
        /// subscriber gets its turn.
        /// </summary>
        private void OnGameEnd(object sender, GameEventArgs args)
        {
            ChallengeModel model = challengeController.GetCurrentModel();
            if (model != null && model.IsCompleted())
            {
                // Showing the popup sets ChallengeCompletedAnimationStages.IsActive at once, which
                // holds the scene reload until its animation ends.
                GameEventManager.Instance.Notify(ToggleViewEvent, new GameEventArgs(true));
                foreach (ChallengeView view in views)
                {
                    view.ShowChallengeComplete();
                }
                NextChallenge();
                GameEventManager.Instance.Notify(ToggleViewEvent, new GameEventArgs(false));
            }
            else if (model != null)
            {
                int shownProgress = model.GetChallengeData().singleRun ? -model.GetProgress() : model.GetProgress();
                foreach (ChallengeView view in views)
                {
                    view.SetProgress(shownProgress, model.GetTarget(), false);
                }
                // Re-arms the model for the next run, so a single-run attempt is saved as zero.
                model.StartChallenge();
                Save();
            }

            GameEventManager.Instance.NotifyCallback("OnGameEnd", args);
        }

        private void OnHandleSkipEvent(object sender, GameEventArgs args)
        {
            Ads._.OnRewardAction = SkipChallenge;
            Ads._.OnNoRewardAction = null;
            Ads._.PlayRewardedAd();
        }

        private void SkipChallenge()
        {
            NextChallenge();
            GameEventManager.Instance.Notify(ToggleSkipEvent, new GameEventArgs(false));
        }
    }
}
