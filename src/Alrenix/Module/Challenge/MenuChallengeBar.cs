using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Module.Challenge
{
    /// <summary>
    /// Menu-bar view of the current challenge. It eases its progress slider toward the latest
    /// target and opens or closes on the menu events.
    /// </summary>
    public class MenuChallengeBar : ChallengeView
    {
        // Disables game objects on this object that are not intended to be used if all challenges are complete.
        public GameObject[] disableOnAllChallengesComplete;

        // Enables game objects on this object that are intended to be used if all challenges are complete.
        public GameObject[] enableOnAllChallengesComplete;

        // Skip button.
        [SerializeField] private Button skipButton;

        // Text for number of current challenge.
        public Text challengeNumberText;

        // Text for description of current challenge.
        public Text challengeDescriptionText;

        // Text for progress of current challenge.
        [SerializeField] private Text challengeProgressText;

        // Slider to represent progress.
        [SerializeField] private Slider progressBar;

        // Image slider fills.
        [SerializeField] private Image progressFill;

        // Duration of the delay before progress is displayed.
        public float progressBarDelay = 0.5f;

        // Working variable for decrement tracking.
        private float _progressBarDelay;

        // Value of new progress bar amount.
        private int progressValue;

        // DOTween Animation for openning and closing the challenge bar.
        public DOTweenAnimation dta;

        // What sound should be played based on if the progress value has increased or decreased since its last reloading.
        private playOnActive shouldPlayOnActive;

        // Colour of the progress text when the challenge bar fill is less than 0.5.
        [SerializeField] private Color progressTextColor1 = Color.blue;

        // Colour of the progress text when the challenge bar fill is greater than 0.5.
        [SerializeField] private Color progressTextColor2 = Color.white;

        // What should happen onActive event of progress bar. Set back to none once it has been satisfied.
        private enum playOnActive
        {
            None = 0,
            Increase = 1,
            Decrease = 2
        }

        // Speed of the progress bar.
        [SerializeField] private float progressBarSpeed = 1f;

        // Start the view. Use awake if you want to call behaviours on a state manager based upon this view.
        private void Start()
        {
            // These subscriptions happen in Start, so the bar follows menu open and close events
            // only from then on.
            SingletonClass<GameEventManager>.Instance.Subscribe("OnMenuClosed", Close);
            SingletonClass<GameEventManager>.Instance.Subscribe("OnMenuOpened", Open);
        }

        private void OnEnable()
        {
            // Every time the bar is enabled, the progress animation waits progressBarDelay seconds
            // again (0.5 by default) before it moves.
            _progressBarDelay = progressBarDelay;
        }
        // Called every frame while the challenge bar is set to active.
        private void Update()
        {
            // Control the delay between visual change and progress increase.
            if (_progressBarDelay > 0)
            {
                // Returning here holds back the fill fade, the lerp and the sounds until the delay
                // has run out.
                _progressBarDelay -= Time.deltaTime;
                return;
            }

            // Cross fade the fill image to change its alpha based on current progress.
            if (progressBar.value >= 0.2f)
            {
                // This compares the raw slider value, not the fill ratio. The cross fade ignores
                // time scale, so it still runs while the game is paused.
                progressFill.CrossFadeAlpha(1f, 0.1f, true);
            }

            else
            {
                progressFill.CrossFadeAlpha(0.1f, 0.1f, true);
            }

            // The bar only moves while the shown value differs from the target. Approximately ends
            // the lerp once the two are close enough.
            if (!Mathf.Approximately(progressBar.value, progressValue) && gameObject.activeInHierarchy)
            {
                // If progress value is too low, set the fill image to not active to prevent it from appearing when it shouldn't.
                if (progressBar.value <= 0.1f)
                {
                    progressFill.gameObject.SetActive(false);
                }

                else
                {
                    progressFill.gameObject.SetActive(true);
                }

                // Each frame the bar closes a fraction of the remaining gap, so it eases out. For
                // example, at speed 1 and 60 fps each frame closes about 1/60 of the gap.
                progressBar.value = Mathf.Lerp(progressBar.value, progressValue, Time.deltaTime * progressBarSpeed);

                // Play sounds based on if the value has changed since progressMeter was last reloaded.
                if (shouldPlayOnActive != playOnActive.None)
                {
                    if (shouldPlayOnActive == playOnActive.Increase)
                    {
                        AudioController._.ChallengeBarIncrease();
                    }
                    else if (shouldPlayOnActive == playOnActive.Decrease)
                    {
                        AudioController._.ChallengeBarDecrease();
                    }

                    // Resetting here plays the sound once per change rather than on every frame of
                    // the animation.
                    shouldPlayOnActive = playOnActive.None;
                }
            }
        }

        public void OnSkipPressed()
        {
            SingletonClass<GameEventManager>.Instance.Notify("OnHandleSkipEvent", new GameEventArgs(skipButton.gameObject));
        }

        public override void ToggleEnabled(bool value)
        {
            gameObject.SetActive(value);
        }

        public override void ToggleSkipButton(bool value)
        {
            skipButton.gameObject.SetActive(value);
        }

        /// <summary>
        /// Sets the slider range to 0..challengeTarget and the value the bar animates toward. Text
        /// and colour change at once, without waiting for the bar.
        /// </summary>
        public override void SetProgress(int challengeProgress, int challengeTarget, bool instant)
        {
            // Negative progress starts the bar at its absolute value and lets it fall back to zero.
            if (challengeProgress < 0)
            {
                // Negative progress always animates, even when instant was requested. For example,
                // -3 of 10 puts the bar at 3, eases it down to 0, and the text shows 0/10.
                instant = false;
                progressBar.minValue = 0;
                progressBar.maxValue = challengeTarget;
                progressBar.value = -challengeProgress;
                challengeProgress = 0;
                progressValue = 0;
            }

            else
            {
                progressBar.minValue = 0;
                progressBar.maxValue = challengeTarget;
                progressValue = challengeProgress;
            }

            // Instantly change and not lerp.
            if (instant)
            {
                // Skipping the lerp means Update finds no difference and leaves the bar alone.
                progressBar.value = challengeProgress;
            }

            // Set progress text colour.
            if (challengeProgress > challengeTarget/2)
            {
                // This uses integer halving, so with a target of 5 the second colour applies from
                // progress 3 upward.
                challengeProgressText.color = progressTextColor2;
            }
            else
            {
                challengeProgressText.color = progressTextColor1;
            }

            // Update text.
            challengeProgressText.text = challengeProgress + "/" + challengeTarget;
        }

        public override void SetChallenge(string challengeText, int challengeNumber)
        {
            // Set text boxes.
            challengeNumberText.text = LangMgr.Instance().getWord("challenge ") + challengeNumber + "/100";

            // Set text boxes.
            challengeDescriptionText.text = challengeText;
        }

        public override void ShowInGameChallengeComplete()
        {
        }

        public override void ShowChallengeComplete()
        {

        }

        /// <summary>
        /// Only the listed objects are flipped, and nothing in this class reverses it.
        /// </summary>
        public override void ShowAllChallengesComplete()
        {
            // Disable objects not intended for use when all challenges are complete.
            foreach (GameObject go in disableOnAllChallengesComplete)
            {
                go.SetActive(false);
            }

            // Enable objects intended for use when all challenges are complete.
            foreach (GameObject go in enableOnAllChallengesComplete)
            {
                go.SetActive(true);
            }
        }

        /// <summary>
        /// Shows the bar, then replays its open tween from the start.
        /// </summary>
        public void Open(object sender, GameEventArgs args)
        {
            ToggleEnabled(true);
            dta.DORestart(false);
        }

        public void Close(object sender, GameEventArgs args)
        {
            // Completing first makes the backward play start from the fully open state, even when
            // the open tween was interrupted part-way.
            dta.DOComplete();
            dta.DOPlayBackwards();
            // The object is disabled only after the tween's duration, so the close animation stays
            // visible.
            Invoke("ToggleFalse", dta.duration);
        }

        private void ToggleFalse()
        {
            ToggleEnabled(false);
        }
    }
}
