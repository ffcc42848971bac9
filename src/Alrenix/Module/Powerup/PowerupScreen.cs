/*
 * Runs the upgrade menu. Opening shows the first child, enables the CanvasGroup, plays the screen
 * animators and starts a coroutine that rebuilds one panel per powerup entry and animates the
 * panels in one after another. Closing plays the panels backwards in reverse order, then the
 * screen animators, then hides the menu. Open and close share menuCoroutine and each stops the
 * other first, so only one sequence runs at a time. UpdatePanels compares the stored TotalCurrency
 * value with each panel's next tier price to enable or disable buy buttons, and RewardMoney runs
 * it again after granting coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Events;
using Alrenix.Framework;
using Alrenix.Framework.Utility;
using Alrenix.Module.Powerup;

namespace Alrenix.Module.Powerup
{
    public class PowerupScreen : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it points at whichever instance woke last; other classes reach the
        /// screen through it.
        /// </summary>
        public static PowerupScreen _;

        public GameObject powerupPanelPrefab;
        public RectTransform powerupPanelFrame;

        /// <summary>
        /// Replaced on every open, so it is null until the menu has opened once, which
        /// AnimateReverse checks; entry i always belongs to powerup index i.
        /// </summary>
        List<GameObject> panels;

        /// <summary>
        /// Panel backgrounds cycle through this array by index modulo its length, so it needs at
        /// least one color.
        /// </summary>
        public Color[] AlternatingColors;

        public AlrenixAnimator[] animations;

        public GameObject RewardButton;
        public GameObject RewardSubButton;
        public GameObject RewardClaimButton;

        public DG.Tweening.DOTweenAnimation ClaimAnimation;
        public DG.Tweening.DOTweenAnimation RewardAnimation;
        public ParticleSystem RewardParticles;

        /// <summary>
        /// Set on open and cleared in DoClose; Update only listens for Escape while it is true.
        /// </summary>
        private bool IsActive;

        public float delayBetweenPanels = 0.1f;

        // The opening stagger or the closing animation, whichever runs.
        private Coroutine menuCoroutine;

        void Awake()
        {
            _ = this;
        }

        public void OpenMenu()
        {
            UnityEngine.Debug.Log("打开升级界面===============");

            AdsManagerInfo.Instance.AddInsertScreenAds(() =>
            {
            });
            AdsManagerInfo.Instance.PlayAdsVideo(() => { }, "auto");
            IsActive = true;

            // Stopping a close still in progress keeps its DoClose from hiding the menu right
            // after it reopens.
            if (menuCoroutine != null)
                StopCoroutine(menuCoroutine);
            // Child 0 is the visible root, and DoClose hides the same child.
            transform.GetChild(0).gameObject.SetActive(true);

            var group = GetComponent<CanvasGroup>();
            if (group)
            {
                group.interactable = true;
                group.blocksRaycasts = true;
            }

            foreach (var anim in animations)
            {
                anim.DoAnimate();
            }

            OnMenuOpen();
        }

        protected void OnMenuOpen()
        {
            menuCoroutine = StartCoroutine(CreatePanelsWithDelays());
        }

        private void CreatePowerupPanel(PowerupData powerupData, int id)
        {
            // worldPositionStays false makes the panel take the frame's local layout, and its
            // scale is then forced to one.
            var newPanel = Object.Instantiate(powerupPanelPrefab, powerupPanelFrame, false);
            newPanel.transform.localScale = Vector3.one;
            panels.Add(newPanel);
            // Starts inactive; CreatePanelsWithDelays activates it straight after setup.
            newPanel.SetActive(false);

            newPanel.GetComponent<PanelPowerup>().SetupPanel(powerupData, id);
            // With two colors, ids 0, 1 and 2 get colors 0, 1 and 0.
            newPanel.GetComponent<Image>().color = AlternatingColors[id % AlternatingColors.Length];
        }

        IEnumerator CreatePanelsWithDelays()
        {

            panels = new List<GameObject>();

            // Old panels are removed by walking the frame's children, not the old list, so panels
            // from earlier opens are cleared even though the list was just replaced.
            RemovePowerups();

            // Every loop over panels here and in UpdatePanels uses this count, so the powerup list
            // must not change while the menu is open.
            for (int i = 0; i < Singleton<PowerupManager>.Instance.powerupSettings.GetPowerupsAmount(); ++i)
            {
                CreatePowerupPanel(Singleton<PowerupManager>.Instance.powerupSettings.GetPowerupData(i), i);
                panels[i].SetActive(true);
            }

            // Buy buttons are set before any panel animates in.
            UpdatePanels();

            for (int i = 0; i < Singleton<PowerupManager>.Instance.powerupSettings.GetPowerupsAmount(); i++)
            {
                panels[i].GetComponent<AlrenixAnimator>().DoAnimate();
                // With the default 0.1 s and five panels, the last panel starts animating 0.4 s
                // after the first.
                yield return new WaitForSeconds(delayBetweenPanels);
            }
        }

        public void RemovePowerups()
        {
            for (int i = 0; i < powerupPanelFrame.transform.childCount; i++)
            {
                Object.Destroy(powerupPanelFrame.transform.GetChild(i).gameObject);
            }
        }

        public void UpdatePanels()
        {
            int money = Singleton<StatManager>.Instance.GetStatFromName("TotalCurrency").value.GetValue<int>();
            for (int i = 0; i < Singleton<PowerupManager>.Instance.powerupSettings.GetPowerupsAmount(); ++i)
            {
                var panel = panels[i].GetComponent<PanelPowerup>();
                // A panel already at its last tier, where unlockedTier equals tiers.Length, is
                // skipped and its button keeps its previous state.
                if (panel.unlockedTier < panel.powerupData.tiers.Length)
                {
                    int price = panel.powerupData.tiers[panel.unlockedTier].price;
                    // Equal counts as affordable: a price of 100 with 100 money enables the
                    // button.
                    if (price > money)
                    {
                        panel.buyButton.interactable = false;
                        panel.buyButton.GetComponent<LoadAnimationRuntimeEventTrigger>().Disable();
                    }
                    else
                    {
                        panel.buyButton.interactable = true;
                        panel.buyButton.GetComponent<LoadAnimationRuntimeEventTrigger>().Enable();
                    }
                }
            }
        }

        IEnumerator AnimateReverse()
        {

            if (panels != null) // In case the user has not open the Upgrade screen before
            {
                // Reverse order, so the last panel built leaves first.
                for (int i = panels.Count - 1; i >= 0; i--)
                {
                    panels[i].GetComponent<PanelPowerup>().AnimateBackwards();
                    yield return new WaitForSeconds(delayBetweenPanels);
                }

                yield return new WaitForSeconds(delayBetweenPanels);
            }
      
            foreach (var anim in animations)
            {
                anim.DoAnimateBackwardsWithoutDelay();
            }

            // A fixed half second for the screen animators to finish before the menu is hidden.
            yield return new WaitForSeconds(0.5f);

            DoClose();

        }

        public void CloseMenu()
        {
            // Cancels an unfinished opening stagger so panels stop animating in while the close
            // runs.
            if (menuCoroutine != null)
                StopCoroutine(menuCoroutine);
            menuCoroutine = StartCoroutine(AnimateReverse());
        }

        void DoClose()
        {
            IsActive = false;
            var group = GetComponent<CanvasGroup>();
            if (group)
            {
                group.interactable = false;
                group.blocksRaycasts = false;
            }

            transform.GetChild(0).gameObject.SetActive(false);
        }

        public IEnumerator RequestServer()
        {
            yield return new WaitForSeconds(2);

            RewardMoney();
        }

        public void RewardVideoForMoney()
        {
            // If the claim button is already showing, the coins are granted at once; otherwise a
            // video plays and its callback waits two seconds through RequestServer before granting
            // them.
            if (!RewardClaimButton.activeSelf)
            {
                print("看视频获得金币=====================");

                AdsManagerInfo.Instance.PlayAdsVideo(() =>
                {
                    StartCoroutine(RequestServer());
                }, "coins");
            }
            else
            {
                RewardMoney();
            }

        }

        public void RewardClaimable()
        {
            // Resets the run counter and swaps the sub button for the claim button; RewardMoney
            // reverses this swap.
            ScoreController._.runCounter = 0;
            RewardSubButton.SetActive(false);
            RewardClaimButton.SetActive(true);
            ClaimAnimation.DORestart(false);
        }

        public void RewardMoney()
        {
            // Sends 25 together with Stat.RewardCode; any change to the currency comes from
            // handlers of this event.
            SingletonClass<GameEventManager>.Instance.Notify("RewardTotalCurrency", new GameEventArgs(25, Stat.RewardCode));

            AudioController._.CurrencyReward();
            RewardClaimButton.SetActive(false);
            RewardSubButton.SetActive(true);
            ClaimAnimation.DORewind();
            RewardAnimation.DORestart(false);
            // GetComponentsInChildren also returns the root system; each one is stopped and
            // cleared before replaying so the burst starts fresh.
            foreach(var par in RewardParticles.GetComponentsInChildren<ParticleSystem>())
            {
                par.Stop(true); par.Clear(true);
                par.Play(true);
            }            
            if (!Ads._.RewardAdReady())
            {
                RewardButton.SetActive(false);
            }

            // Buy buttons are checked again because the reward may have changed the money.
            UpdatePanels();
        }

        private void Update()
        {
            // Escape closes this menu and opens the main menu in the same frame.
            if (IsActive && Input.GetKeyDown(KeyCode.Escape))
            {
                CloseMenu();
                MainMenu._.OpenMenu();
            }
        }
    }
}
