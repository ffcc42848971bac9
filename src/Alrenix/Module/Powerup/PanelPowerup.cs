/*
 * Binds one powerup's data and id to its UI. A purchase spends TotalCurrency, raises the tier in
 * PowerupManager and announces OnPowerupPurchased. It then refreshes this panel and the rest of
 * the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;

namespace Alrenix.Module.Powerup
{
    /// <summary>
    /// Shop panel of one powerup: shows its name, description, next price and bought tiers, and
    /// buys the next tier with TotalCurrency.
    /// </summary>
    public class PanelPowerup : MonoBehaviour
    {
        public Text nameText;
        public Text descriptionText;
        public Text priceText;
        public PanelIndicator[] tierIndicators;
        public Button buyButton;

        [HideInInspector]
        public PowerupData powerupData;
        [HideInInspector]
        public int unlockedTier;

        int powerupId;

        /// <summary>
        /// Call this once per panel: each call adds another click listener, and each listener buys
        /// a tier on the same click.
        /// </summary>
        public void SetupPanel(PowerupData powerupData, int id)
        {
            this.powerupData = powerupData;
            powerupId = id;
            buyButton.onClick.AddListener(BuyNextTier);
            UpdatePanel();
        }

        void UpdatePanel()
        {
            // The manager holds the bought tier; panels are rebuilt on every open.
            unlockedTier = Singleton<PowerupManager>.Instance.GetUnlockedTier(powerupId);
            PowerupSettings settings = Singleton<PowerupManager>.Instance.powerupSettings;
            // unlockedTier counts bought tiers, so with 3 tiers and 3 bought it equals
            // tiers.Length and no next price exists.
            bool maxed = unlockedTier == powerupData.tiers.Length;

            string description = powerupData.description;
            // Tier 0 shows the settings' locked text and a maxed powerup the maxed text. All three
            // texts are LangMgr keys.
            if (unlockedTier == 0)
            {
                description = settings.lockedDescription;
            }
            else if (maxed)
            {
                description = settings.maxedDescription;
            }

            nameText.text = LangMgr.Instance().getWord(powerupData.name);
            descriptionText.text = LangMgr.Instance().getWord(description);

            // PowerupScreen.UpdatePanels skips maxed panels, so a maxed panel hides its own button.
            buyButton.gameObject.SetActive(!maxed);
            if (!maxed)
            {
                // tiers[unlockedTier] is the next tier to buy; with 1 tier bought, the price shown
                // is tiers[1].price.
                priceText.text = powerupData.tiers[unlockedTier].price.ToString();
            }

            // Indicator i lights for each bought tier; with 2 bought, indicators 0 and 1 are on.
            for (int i = 0; i < tierIndicators.Length; i++)
            {
                tierIndicators[i].SetIndictator(i < unlockedTier);
            }
        }

        public void BuyNextTier()
        {
            Stat totalCurrency = Singleton<StatManager>.Instance.GetStatFromName("TotalCurrency");
            // This uses unlockedTier as cached by the last UpdatePanel. It is reached through the
            // button, which is hidden once the powerup is maxed.
            if (totalCurrency.TrySpendCurrency(powerupData.tiers[unlockedTier].price))
            {
                Singleton<PowerupManager>.Instance.UnlockNextTier(powerupId);
                SingletonClass<GameEventManager>.Instance.Notify(PowerupEvents.OnPowerupPurchased, new GameEventArgs(1));
                // This panel refreshes itself first, since UpdatePanels skips panels that are now
                // maxed.
                UpdatePanel();
                PowerupScreen._.UpdatePanels();
            }
        }

        public void AnimateBackwards()
        {
            GetComponent<AlrenixAnimator>().DoAnimateBackwards();
        }
    }
}
