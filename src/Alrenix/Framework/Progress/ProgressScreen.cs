/*
 * Builds and animates a progress screen. GenerateProgressMenu creates one stat bar and one circle
 * segment for each ProgressManager item, and fills the shared ProgressStatBars array from two
 * places: a Timing coroutine for the bars and a direct loop for the circles. UpdateMenu then
 * writes each item's fraction text, stacks the circle fills cumulatively and refreshes every
 * ProgressStatItem. OnMenuOpen shows the screen and either builds it or replays it, while
 * CloseMenu plays everything backwards on timers before hiding menuScreen. SetActive is a separate
 * path that waits for game-services authentication and then shows a leaderboard.
 */
using Alrenix.Framework.Utility;
using DG.Tweening;
using MovementEffects;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Alrenix.Framework.Progress
{
    public class ProgressScreen : Singleton<ProgressScreen>
    {
        [Header("Progress Screen")]
        public GameObject menuScreen;

        /// <summary>
        /// Colors are reused in a cycle by item index; an empty array makes every bar white.
        /// </summary>
        public Color[] StatColors;
        [HideInInspector]
        public ProgressStatItem[] ProgressStatList2;

        public GameObject StatBarPrefab;
        public GameObject CircleBarPrefab;

        public GameObject StatListPrefab;

        public Transform StatBarHolder;
        public Transform CircleBarHolder;

        public Transform StatsPanel;

        public Text TotalPercentageText;

        /// <summary>
        /// Only animators under StatsPanel whose animationId equals this string are collected into
        /// bottomAnimations.
        /// </summary>
        public string StatAnimationName;

        /// <summary>
        /// Holds one entry per progress item once GenerateProgressMenu runs; UpdateProgressMenu
        /// uses null here to decide whether it has to generate first.
        /// </summary>
        ProgressStatBar[] ProgressStatBars;

        /// <summary>
        /// When set, each spawned bar's minHeight shares ScaleHeightSize among all bars after
        /// subtracting 15 units for each gap between them.
        /// </summary>
        public bool ScaleHeight;
        public float ScaleHeightSize;
        public float ScaleHeightSpace;

        /// <summary>
        /// Start delay time.
        /// </summary>
        [Header("Stat Animations")]
        public float startOutDelay;
        /// <summary>
        /// Start bottom delay time.
        /// </summary>
        public float startOutDelayBottom;

        /// <summary>
        /// Seconds between one top bar appearing or closing and the next.
        /// </summary>
        public float PanelAppearanceDelay = 0.1f;
        public float BottomPanelAppearanceDelay = 0.1f;

        public AlrenixAnimator[] defaultAnimations;
        /// <summary>
        /// Top stat bar animators, appended as bars spawn and replayed or reversed by position in
        /// this list.
        /// </summary>
        public List<AlrenixAnimator> animations = new List<AlrenixAnimator>();
        public List<AlrenixAnimator> bottomAnimations = new List<AlrenixAnimator>();

        /// <summary>
        /// True only between OnMenuOpen and CloseMenu; Update checks it before reacting to Escape.
        /// </summary>
        bool IsActive;


        /// <summary>
        /// While the screen is open, Escape closes it and opens the main menu instead.
        /// </summary>
        void Update()
        {
            if (IsActive)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    CloseMenu();
                    MainMenu._.OpenMenu();
                }
            }
        }

        /// <summary>
        /// Generates the progress menu.
        /// </summary>
        public void GenerateProgressMenu()
        {
            // Generation is skipped while this object is inactive, which leaves ProgressStatBars
            // null so that a later UpdateProgressMenu tries again.
            if (!gameObject.activeInHierarchy)
                return;

            if (ProgressStatList2 == null || ProgressStatList2.Length == 0)
                ProgressStatList2 = GetComponentsInChildren<ProgressStatItem>(true);

            // UpdateMenu walks ProgressStatBars with the same item count, so the number of
            // progress items must not grow after generation.
            int total = Singleton<ProgressManager>.Instance.ProgressItems.Count;
            ProgressStatBars = new ProgressStatBar[total];

            // The coroutine spawns bars one per delay and calls UpdateMenu only after the last bar
            // exists.
            Timing.RunCoroutine(SpawnStatBar(total, PanelAppearanceDelay));

            for (int J = 0; J < total; J++)
            {
                GameObject statObj = Instantiate(CircleBarPrefab, CircleBarHolder);
                statObj.SetActive(true);
                statObj.transform.localPosition = Vector3.zero;
                statObj.transform.localScale = Vector3.one;
                // Each new circle goes to the same slot, just before the holder's last
                // pre-existing child, so later circles end up earlier in sibling order and render
                // beneath earlier ones. With one existing child and two items, J=0 goes to index
                // 0, then J=1 also goes to index 0 and pushes J=0 to index 1, so circle 0, with
                // the smallest cumulative fill, draws on top.
                statObj.transform.SetSiblingIndex(CircleBarHolder.transform.childCount - 2 - J);

                // ProgressStatBar is a struct, so its fields are assigned through the array
                // element to change the stored copy.
                ProgressStatBars[J].CircleBar = statObj.GetComponent<Image>();
                ProgressStatBars[J].CircleBar.color = GetStatColor(J);
            }

            bottomAnimations.Clear();
            // Without the includeInactive argument, only active animators are found, so bottom
            // animators must be active at generation time.
            AlrenixAnimator[] anims = StatsPanel.GetComponentsInChildren<AlrenixAnimator>();
            for(int i = 0; i < anims.Length; i++)
            {
                if (anims[i].animationId == StatAnimationName)
                    bottomAnimations.Add(anims[i]);
            }
        }

        IEnumerator<float> SpawnStatBar(int statCount, float delay)
        {
            for(int i = 0; i < statCount; i++)
            {
                GameObject StatBarObject = Instantiate(StatBarPrefab, StatBarHolder);
                StatBarObject.SetActive(false);
                // Each bar moves 120 units lower than the one before it; bar 2 sits 240 below the
                // prefab's anchored position.
                StatBarObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, -120 * i);
                StatBarObject.GetComponent<RectTransform>().localScale = Vector3.one;

                ProgressStatBars[i].BackgroundBar = StatBarObject.GetComponentInChildren<Image>();


                StatBarObject.SetActive(true);

                StatBarObject.name = StatBarObject.name + "(" + i + ")";

                // The prefab's root must carry an AlrenixAnimator for the bar to take part in the
                // replay and close sequences.
                animations.Add(StatBarObject.GetComponent<AlrenixAnimator>());

                Color CurColor = GetStatColor(i);
                // Keeps the alpha of the prefab image and takes only the RGB of the stat color.
                CurColor.a = ProgressStatBars[i].BackgroundBar.color.a;
                ProgressStatBars[i].BackgroundBar.color = CurColor;

                // The first two Text components in hierarchy order become the name and progress
                // labels, so the prefab needs at least two.
                ProgressStatBars[i].StatNameText = StatBarObject.GetComponentsInChildren<Text>()[0];
                ProgressStatBars[i].StatProgressText = StatBarObject.GetComponentsInChildren<Text>()[1];
                // Names come from ProgressItemNames at the same index as ProgressItems.
                ProgressStatBars[i].StatNameText.text = Singleton<ProgressManager>.Instance.ProgressItemNames[i];

                StatBarObject.transform.SetSiblingIndex(StatBarHolder.transform.childCount);
                StatBarObject.transform.localPosition = new Vector3(StatBarObject.transform.localPosition.x, StatBarObject.transform.localPosition.y, 0);

                if (ScaleHeight)
                    StatBarObject.GetComponent<LayoutElement>().minHeight = ((ScaleHeightSize - ((statCount < 1) ? 0 : (statCount - 1) * 15)) / statCount);

                yield return Timing.WaitForSeconds(delay);
            }

            // Runs once every bar has its labels and images, so that all values are written in one
            // pass.
            UpdateMenu();
        }

        /// <summary>
        /// Updates the progress menu.
        /// </summary>
        public void UpdateProgressMenu()
        {
            // Does nothing unless menuScreen is active and has children.
            if (!IsEnabled())
                return;

            if(ProgressStatBars == null)
            {
                // On the first call the menu is built instead; SpawnStatBar writes the values when
                // it finishes.
                GenerateProgressMenu();
                return;
            }

            // Hides every bar, then re-enables them one per PanelAppearanceDelay so their
            // appearance animations replay.
            for(int i = 0; i < animations.Count; i++)
            {
                animations[i].gameObject.SetActive(false);
            }
            Timing.RunCoroutine(EnableStatBars(animations, PanelAppearanceDelay));


            for(int i = 0; i < bottomAnimations.Count; i++)
            {
                bottomAnimations[i].gameObject.SetActive(false);
            }
            Timing.RunCoroutine(EnableStatBars(bottomAnimations, BottomPanelAppearanceDelay));

            // Values are written at once, while bars are still being re-enabled one by one.
            UpdateMenu();
            
        }

        /// <summary>
        /// Activates entries in list order and waits delay seconds after each one; the parameter
        /// shadows the animations field.
        /// </summary>
        IEnumerator<float> EnableStatBars(List<AlrenixAnimator> animations, float delay)
        {
            for (int i = 0; i < animations.Count; i++)
            {
                animations[i].gameObject.SetActive(true);
                yield return Timing.WaitForSeconds(delay);
            }
        }

        public void UpdateMenu()
        {
            int total = Singleton<ProgressManager>.Instance.ProgressItems.Count;

            float CurrentProgress = 0;

            // Shows one decimal, so 42.56 becomes "42.6%".
            TotalPercentageText.text = Singleton<ProgressManager>.Instance.ProgressPercentage.ToString("N1") + "%";

            for (int i = 0; i < total; i++)
            {
                //Set the stat progress's context based on the progress fraction
                if (ProgressStatBars[i].StatProgressText != null)
                    ProgressStatBars[i].StatProgressText.text = Singleton<ProgressManager>.Instance.ProgressItems[i].Progress.Divident + "/" + Singleton<ProgressManager>.Instance.ProgressItems[i].Progress.Divisor;


                // Each circle's fill is the running total including its own share, with every item
                // weighing 1/total. With two items at fractions 0.5 and 1.0, circle 0 gets 0.25
                // and circle 1 gets 0.25 + 0.5 = 0.75.
                if (ProgressStatBars[i].CircleBar != null)
                {
                    //Set the stat progress circle bar's fill amount based on the progress fraction
                    ProgressStatBars[i].CircleBar.fillAmount = CurrentProgress + Singleton<ProgressManager>.Instance.ProgressItems[i].Progress.Fraction / (float)total;
                    // The running total advances only for items that have a circle.
                    CurrentProgress += Singleton<ProgressManager>.Instance.ProgressItems[i].Progress.Fraction / (float)total;
                }
            }

            // Also refreshes each standalone stat text found under this screen.
            for(int i = 0; i < ProgressStatList2.Length; i++)
            {
                ProgressStatList2[i].UpdateMenu();
            }
        }

		/// <summary>
		/// When the progress menu opens.
		/// </summary>
		void OnMenuOpen()
        {
            Debug.Log("打开进度界面===============");
            // A close still pending from an earlier CloseMenu must not hide the reopened screen.
            CancelInvoke();
            // Both ad requests pass empty callbacks, so nothing here reacts to their completion.
            AdsManagerInfo.Instance.AddInsertScreenAds(() => { });
            AdsManagerInfo.Instance.PlayAdsVideo(() => { }, "auto");
            menuScreen.SetActive(true);
            IsActive = true;

            foreach (AlrenixAnimator anim in defaultAnimations)
                anim.DoAnimate();

            //如果初始化的时候 当前画面是这个  那就显示动画
            if (menuScreen.activeInHierarchy)
            {
                // Builds the bars on the first open and replays them afterwards; this is skipped
                // when an inactive parent keeps menuScreen inactive in the hierarchy.
                UpdateProgressMenu();
            }
        }

        /// <summary>
        /// Gets the stat color.
        /// </summary>
        /// <returns>The stat color.</returns>
        /// <param name="id">Identifier.</param>
        Color GetStatColor(int id)
        {
            if (StatColors.Length == 0)
                return Color.white;


            // Wraps around the palette: with 3 colors, id 4 uses StatColors[1].
            return StatColors[id % StatColors.Length];
        }

        /// <summary>
        /// Determines whether this instance is enabled.
        /// </summary>
        /// <returns><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</returns>
        public bool IsEnabled()
        {
            // Requires menuScreen to have children as well as being active.
            return menuScreen.activeInHierarchy && menuScreen.transform.childCount != 0;
        }

        public void OpenLeaderboardMenu()
        {
            SetActive();
        }

        public void OpenMenu()
        {
            OnMenuOpen();
        }

        public void CloseMenu()
        {
            StopAllCoroutines();
            CancelInvoke(); //Cancel all of our potential batched invocations

            //Run our close methods with specific delays
            Invoke("CloseTopStatBars", startOutDelay);
            Invoke("CloseBottomStatBars", startOutDelayBottom);

            float end = 0f;

            // end is the longest TotalDuration(true) among the default animations and decides when
            // menuScreen is hidden.
            foreach (AlrenixAnimator anim in defaultAnimations)
                end = Mathf.Max(end, anim.TotalDuration(true));

            foreach (AlrenixAnimator anim in defaultAnimations)
            {
                // The title reverses with its own delay; every other default animation gets a
                // delay worked out from end.
                if(anim.animationId == "statsTitle")
                {
                    anim.DoAnimateBackwards();
                }
                else
                {
                    // Example: end 1.0, TotalDuration(true) 0.6 and TotalDuration(false) 0.4 give
                    // backDelay 0.2 and a new delay of 1.0 - 0.4 + 0.2 = 0.8.
                    float backDelay = anim.TotalDuration(true) - anim.TotalDuration(false);
                    anim.DoAnimateBackwardsWithNewDelay(end - anim.TotalDuration(false) + backDelay);
                }
            }

            // Cleared at once so that Escape is ignored while the closing animations run.
            IsActive = false;
            // menuScreen is hidden only after the longest default animation time has passed.
            Invoke("DoClose", end);
        }


        void DoClose()
        {
            menuScreen.SetActive(false);
        }

        public void CloseTopStatBars()
        {
            Timing.RunCoroutine(AnimateTopStatBars());
        }

        public void CloseBottomStatBars()
        {
            Timing.RunCoroutine(AnimateBottomStatBars());
        }

        IEnumerator<float> AnimateTopStatBars()
        {
            // Reverses the bars from last to first, one per PanelAppearanceDelay, mirroring the
            // order in which they appeared.
            for(int i = animations.Count - 1; i >= 0; i--)
            {
                animations[i].DoAnimateBackwardsWithNewDelay(0);
                yield return Timing.WaitForSeconds(PanelAppearanceDelay);
            }
        }

        IEnumerator<float> AnimateBottomStatBars()
        {
            for (int i = bottomAnimations.Count - 1; i >= 0; i--)
            {
                bottomAnimations[i].DoAnimateBackwardsWithNewDelay(0);
                yield return Timing.WaitForSeconds(BottomPanelAppearanceDelay);
            }
        }

        /// <summary>
        /// Value type held in ProgressStatBars; copying an element into a local and editing it
        /// would not change the array.
        /// </summary>
        public struct ProgressStatBar
        {
            public Image BackgroundBar;
            public Text StatNameText;
            public Text StatProgressText;

            public Image CircleBar;
        }

        public void SetActive()
        {
            // Only the first leaderboard's created state is checked before asking to open
            // leaderboards.
            if(!Singleton<Module.Leaderboard.Leaderboards>.Instance.leaderboards[0].IsCreated)
                Singleton<Module.Leaderboard.Leaderboards>.Instance.TryOpenLeaderboard();

            Timing.RunCoroutine(SetActiveWhenAuthenticated(), Segment.Update);
        }

        IEnumerator<float> SetActiveWhenAuthenticated()
        {
            // Polls once a second until the local game-services user is authenticated, then loads
            // scores and shows the leaderboard.
            while (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            {
                yield return Timing.WaitForSeconds(1.0f);
            }

            Debug.Log("Set Active When Authenticated : dun authenticated");
            Singleton<Module.Leaderboard.Leaderboards>.Instance.LoadScore();
            Singleton<Module.Leaderboard.Leaderboards>.Instance.ShowLeaderboard();
            yield return 0.0f;
        }
    }
}
