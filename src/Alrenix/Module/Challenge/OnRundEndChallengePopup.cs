using Alrenix.Framework.Events;
using UnityEngine;
using UnityEngine.UI;
namespace Alrenix.Module.Challenge
{
    /// <summary>
    /// Round-end popup that holds back hiding and description swaps until its Animation stops
    /// playing.
    /// </summary>
    public class OnRundEndChallengePopup : ChallengeView
    {
        // Animation played by the popup.
        [SerializeField] private Animation animation;

        // Whether to disable the game object when the completion animation finishes.
        private bool disableOnAnimationComplete;

        [SerializeField] private Text challengeDescription;

        [SerializeField] private Text newChallengeDescription;

        private string newChallengeText;

        private void Start()
        {
            // Replaces the serialized reference with the Animation component on this object.
            animation = GetComponent<Animation>();
        }

        private void Update()
        {
            // Carries out the deferred disable requested by ToggleEnabled(false). The flag is
            // cleared so it only happens once.
            if (disableOnAnimationComplete && !animation.isPlaying)
            {
                gameObject.SetActive(false);
                disableOnAnimationComplete = false;
            }

            // Change the current text only after the animation.
            if (newChallengeText != null && newChallengeText != challengeDescription.text && !animation.isPlaying)
            {
                // Checked every frame, so a text set mid-animation appears only when the animation
                // ends. The new-challenge text updates immediately.
                challengeDescription.text = newChallengeText;
            } 
        }

        public override void ToggleEnabled(bool value)
        {
            // If false, wait for completion animation to finish before disabling. If true, just enable.
            if (!value)
            {
                // Hiding is deferred until the animation stops, while enabling happens
                // immediately and drops a hide still pending.
                disableOnAnimationComplete = true;
            }

            else
            {
                disableOnAnimationComplete = false;
                gameObject.SetActive(true);
            }
        }

        public override void ToggleSkipButton(bool value)
        {
        }

        public override void SetProgress(int challengeProgress, int challengeTarget, bool instant)
        {
        }

        public override void SetChallenge(string challengeText, int challengeNumber)
        {
            newChallengeText = challengeText;

            // Set new challenge text.
            newChallengeDescription.text = challengeText;
        }

        public override void ShowInGameChallengeComplete()
        {
        }
        
        public override void ShowChallengeComplete()
        {
        }

        public override void ShowAllChallengesComplete()
        {
        }
    }
}
