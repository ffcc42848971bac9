/*
 * Runs the character selection menu: it restores the saved character in Start, saves the selected
 * one when destroyed, and while the menu is open keeps the buy and reward buttons and their
 * "attention" pulses in step with the player's currency and ad availability. OpenMenu shows the
 * first child and calls OnMenuOpen; CloseMenu plays the panel animations backwards and DoClose
 * hides the child half a second later. Buying spends currency and runs UnlockCharacterCoroutine,
 * which waits for the unlock machine, scrolls the CharacterSelectScroll to the new character and
 * raises the price. The reward flow takes two presses: one plays a rewarded ad, and once it pays
 * out the claim button grants the currency.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Alrenix.Framework.Events;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using DG.Tweening;
using UnityEngine.Events;

namespace Alrenix.Module.Character
{
    public class CharacterSelect : MonoBehaviour
    {
        /// <summary>
        /// Set to this instance in Awake, so it points at whichever instance woke last;
        /// CharacterSelectPanel reaches the menu through it.
        /// </summary>
        public static CharacterSelect _;

        [Header("Character Select")]
        public CharacterItem SelectedCharacter; // The character selected.
        /// <summary>
        /// When true, GetSelectedCharacter returns null instead of SelectedCharacter;
        /// ToggleRandomCharacter sets it.
        /// </summary>
        public bool SelectRandomCharacter = false;
        public GameObject CharacterBuyButton;
        public GameObject RewardButton;
        public GameObject RewardSubButton;
        public GameObject RewardClaimButton;
        public GameObject RewardParticles;
        public Text CharacterBuyText;
        public CharacterSelectPanel panel;
        public CharacterSelectScroll scroll;
        /// <summary>
        /// Start replaces the buy and reward references with the component whose id is "attention"
        /// on the same GameObject, so after Start these are the pulsing hint animations.
        /// </summary>
        public DOTweenAnimation CharacterBuyAnimation;
        public DOTweenAnimation CharacterRewardAnimation;
        public DOTweenAnimation CharacterClaimAnimation;

        /// <summary>
        /// Set in Start; OnMenuOpen replays its animations only once this is true.
        /// </summary>
        private bool hasStarted = false;
        /// <summary>
        /// normalColor holds the buy button's own colour, captured the first time the button is
        /// grayed out; normalColorSet marks that capture so a later restore never copies the gray
        /// back.
        /// </summary>
        private Color normalColor;
        private bool normalColorSet = false;
        private Color GrayColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        /// <summary>
        /// True from OnMenuOpen until DoClose runs, including the half-second close delay; Update
        /// reacts to Escape only while it is set.
        /// </summary>
        [HideInInspector]
        public static bool IsActive;
        /// <summary>
        /// ES2 key under which the selected character's ID is saved and loaded.
        /// </summary>
        private static string currentCharacterKey = "currentCharacterKey";

        private void Awake()
        {
            _ = this;

        }

        /// <summary>
        /// Persists the selection when the object goes away so Start can restore it next time;
        /// nothing is saved when no character is selected.
        /// </summary>
        private void OnDestroy()
        {
            // Save value before destruction
            if (SelectedCharacter != null)
            {
                ES2.Save(SelectedCharacter.ID, currentCharacterKey);
                Debug.Log("Id saved: " + SelectedCharacter.Name);
            }
        }

        void Start()
        {
            CharacterBuyText.text = CharacterManager.Instance.CharacterBuyCost.ToString();
            hasStarted = true;
            // Only restore when a save exists; an ID no longer in the settings list gives a null
            // SelectedCharacter, which is not logged and leaves the player's character as it is.
            if (ES2.Exists(currentCharacterKey))
            {
                SelectedCharacter = CharacterManager.Instance.CharacterSettings.GetCharacterFromID(ES2.Load<int>(currentCharacterKey));
                if (SelectedCharacter != null)
                {
                    Debug.LogWarning("Setting saved character " + SelectedCharacter.Name);
                }
                PlayerSetupManager._.SetupCharacter();
            }

            // Of the DOTweenAnimation components on the assigned object, the last one with id
            // "attention" becomes the reference; if none matches, the Inspector reference stays.
            DOTweenAnimation[] doTweenAnims = CharacterRewardAnimation.gameObject.GetComponents<DOTweenAnimation>();
            foreach (DOTweenAnimation anim in doTweenAnims)
            {
                if (anim.id == "attention")
                {
                    CharacterRewardAnimation = anim;
                }
            }

            // Same lookup for the buy button's pulse.
            DOTweenAnimation[] doTweenAnimsBuy = CharacterBuyAnimation.gameObject.GetComponents<DOTweenAnimation>();
            foreach (DOTweenAnimation anim in doTweenAnimsBuy)
            {
                if (anim.id == "attention")
                {
                    CharacterBuyAnimation = anim;
                }
            }
        }

        private void Update()
        {
            // Escape acts as a back button: it closes this menu and opens the main menu.
            if (IsActive && Input.GetKeyDown(KeyCode.Escape))
            {
                CloseMenu();
                MainMenu._.OpenMenu();
            }
        }

        /// <summary>
        /// Refreshes everything the menu shows each time it opens; OpenMenu is its only caller
        /// here.
        /// </summary>
        protected void OnMenuOpen()
        {
            Debug.Log("打开选择角色界面===============");
            AdsManagerInfo.Instance.AddInsertScreenAds(() => { });
            AdsManagerInfo.Instance.PlayAdsVideo(() => { }, "auto");
            IsActive = true;

            Stat totalCurrency = StatManager.Instance.GetStatFromName("TotalCurrency");
            AudioController._.SettingsIn();

            // The buy button is hidden when no character is left to unlock; otherwise it is shown,
            // and grayed and made non-interactable when currency is short. Example: a cost of 200
            // with 150 held gives a gray, disabled button.
            if (!CharacterManager.Instance.CanUnlockRandomCharacter())
            {
                CharacterBuyButton.SetActive(false);
            }
            else
            {
                CharacterBuyButton.SetActive(true);
                if (!totalCurrency.HasCurrency(CharacterManager.Instance.CharacterBuyCost))
                {
                    if (!normalColorSet)
                    {
                        normalColor = CharacterBuyButton.GetComponent<Image>().color;
                        normalColorSet = true;
                    }
                    CharacterBuyButton.GetComponent<Image>().color = GrayColor;
                    CharacterBuyButton.GetComponent<Button>().interactable = false;
                }
                else
                {
                    // Restores only a colour captured earlier; if the button was never grayed its
                    // colour is left as it is.
                    if (normalColorSet)
                    {
                        CharacterBuyButton.GetComponent<Image>().color = normalColor;
                    }
                    CharacterBuyButton.GetComponent<Button>().interactable = true;
                }
            }


            // Animations are replayed only after Start, since before it the attention references
            // may still be the Inspector components.
            if (hasStarted)
            {
                DOTweenAnimation[] doTweenAnims = GetComponentsInChildren<DOTweenAnimation>();
                foreach (DOTweenAnimation anim in doTweenAnims)
                {
                    // Skips press feedback and the attention pulses, which are driven separately
                    // below.
                    if (anim.id != "buttonPress" && anim.id != "attention")
                    {
                        Debug.Log("Playing animation " + anim.id);
                        anim.DORestart(false);
                    }
                }

                bool canBuy = CharacterManager.Instance.CanUnlockRandomCharacter();
                bool couldBuy = totalCurrency.HasCurrency(CharacterManager.Instance.CharacterBuyCost);

                // Exactly one pulse plays: the buy button's when a purchase is possible, otherwise
                // the reward button's; the other is rewound to its start.
                if (canBuy && couldBuy)
                {
                    CharacterBuyAnimation.DORestart(false);
                    CharacterRewardAnimation.DORewind();
                }
                else
                {
                    CharacterRewardAnimation.DORestart(false);
                    CharacterBuyAnimation.DORewind();
                }
            }

            // The reward button is shown only while a rewarded ad is ready.
            if (!Ads._.RewardAdReady())
                RewardButton.SetActive(false);
            else
                RewardButton.SetActive(true);

            // Any unclaimed reward from an earlier opening is reset here: the sub button shows and
            // the claim button hides.
            RewardSubButton.SetActive(true);
            RewardClaimButton.SetActive(false);
            CharacterClaimAnimation.DORewind();
        }

        /// <summary>
        /// Callers get null both when random selection is on and when nothing is selected.
        /// </summary>
        public CharacterItem GetSelectedCharacter()
        {
            if (SelectRandomCharacter)
            {
                return null;
            }
            return SelectedCharacter;
        }

        public void ToggleRandomCharacter(bool setting)
        {
            Debug.Log("Random character set: " + setting);
            SelectRandomCharacter = setting;
        }

        public void UnlockCharacterForCurrency()
        {
            Stat totalCurrency = StatManager.Instance.GetStatFromName("TotalCurrency");
            // Read before spending, so the first two logs show the balance before the purchase;
            // the third log reads the balance afterwards.
            int currentCurrency = totalCurrency.value.GetValue<int>();
            // Can only unlock if there are characters left to unlock
            if (CharacterManager.Instance.CanUnlockRandomCharacter())
            {
                // Spend currency
                if (!totalCurrency.TrySpendCurrency(CharacterManager.Instance.CharacterBuyCost))
                {
                    Debug.Log("Could not unlock character; player has too little currency: required " + CharacterManager.Instance.CharacterBuyCost + ", available " + currentCurrency);
                }
                else
                {
                    Debug.Log("Sufficient currency to buy character: required " + CharacterManager.Instance.CharacterBuyCost + ", available " + currentCurrency);
                    // Unlock with machine
                    Debug.Log("Bought character; currency now available is " + totalCurrency.value.GetValue<int>());
                    // The unlock itself and the price rise happen in the coroutine.
                    StartCoroutine(UnlockCharacterCoroutine());
                }
            }
            else
            {
                Debug.Log("Could not unlock character; no characters to unlock!");
            }
        }

        /// <summary>
        /// Rewinds both pulses, asks CharacterManager for a random character and, when one comes
        /// back, waits until the unlock machine is no longer active before scrolling to it and
        /// raising the price. Example: a cost of 100 with an "IncreasePrice" of 50 becomes 150 and
        /// the label shows 150.
        /// </summary>
        IEnumerator UnlockCharacterCoroutine()
        {
            CharacterRewardAnimation.DORewind();
            CharacterBuyAnimation.DORewind();

            CharacterItem unlockChar = CharacterManager.Instance.UnlockRandomCharacter(-1, true);
            if (unlockChar != null)
            {
                yield return new WaitWhile(()=> {
                    return CharacterUnlockMachine.Instance.IsActive;
                });
                
                scroll.GoToCharacterID(panel.GetCharacterArrayPos(unlockChar));
                CharacterManager.Instance.CharacterBuyCost += CharacterManager.Instance.CharacterSettings.PriceItem.GetPrice("IncreasePrice");
                CharacterBuyText.text = CharacterManager.Instance.CharacterBuyCost.ToString();
            }

            // Runs even when no character came back, re-evaluating the button against the new
            // balance.
            DoButtonCheck();

            // Hidden only after DoButtonCheck, which acts solely on an active button, once no
            // character is left to unlock.
            if(!CharacterManager.Instance.CanUnlockRandomCharacter()) {
                CharacterBuyButton.SetActive(false);
            }
        }

        /// <summary>
        /// First press, with the claim button hidden and an ad ready: plays a rewarded ad with
        /// RewardClaimable as its reward callback. Second press, once the claim button is active:
        /// grants the money.
        /// </summary>
        public void RewardVideoForMoney()
        {
            if (!RewardClaimButton.activeSelf)
            {
                if (Ads._.RewardAdReady())
                {
                    // Clears any earlier no-reward handler so only this flow's callback is set.
                    Ads._.OnNoRewardAction = null;
                    Ads._.OnRewardAction = RewardClaimable;
                    Ads._.PlayRewardedAd();
                }
            }
            else
            {
                RewardMoney();
            }
        }

        /// <summary>
        /// Reward callback of the ad: swaps the sub button for the claim button and starts its
        /// animation; it also zeroes ScoreController's runCounter.
        /// </summary>
        public void RewardClaimable()
        {
            ScoreController._.runCounter = 0;
            RewardSubButton.SetActive(false);
            RewardClaimButton.SetActive(true);
            CharacterClaimAnimation.DORestart(false);
        }

        public void RewardMoney()
        {
            // Grants 25 currency through the "RewardTotalCurrency" game event, tagged with
            // Stat.RewardCode, rather than changing the stat here.
            GameEventManager.Instance.Notify("RewardTotalCurrency", new GameEventArgs(25, Stat.RewardCode));

            AudioController._.CurrencyReward();
            RewardClaimButton.SetActive(false);
            RewardSubButton.SetActive(true);
            CharacterClaimAnimation.DORewind();

            // Stop and Clear before Play restart each particle system from empty, even if an
            // earlier burst is still running.
            foreach (ParticleSystem particle in RewardParticles.GetComponentsInChildren<ParticleSystem>())
            {
                particle.Stop();
                particle.Clear();
                particle.Play();
            }

            if (!Ads._.RewardAdReady())
            {
                RewardButton.SetActive(false);
            }
            // The new balance may now cover the buy cost, so the button state and pulse are
            // checked again.
            DoButtonCheck();
        }

        /// <summary>
        /// Same gray-out and pulse choice as OnMenuOpen, applied only while the buy button is
        /// active; a hidden button is left alone.
        /// </summary>
        public void DoButtonCheck()
        {
            if (CharacterBuyButton.activeSelf)
            {
                Stat totalCurrency = StatManager.Instance.GetStatFromName("TotalCurrency");
                if (!totalCurrency.HasCurrency(CharacterManager.Instance.CharacterBuyCost))
                {
                    if (!normalColorSet)
                    {
                        normalColor = CharacterBuyButton.GetComponent<Image>().color;
                        normalColorSet = true;
                    }
                    CharacterBuyButton.GetComponent<Button>().interactable = false;
                    CharacterBuyButton.GetComponent<Image>().color = GrayColor;
                }
                else
                {
                    if (normalColorSet)
                    {
                        CharacterBuyButton.GetComponent<Image>().color = normalColor;
                    }
                    CharacterBuyButton.GetComponent<Button>().interactable = true;
                }

                bool canBuy = CharacterManager.Instance.CanUnlockRandomCharacter();
                bool couldBuy = totalCurrency.HasCurrency(CharacterManager.Instance.CharacterBuyCost);

                if (canBuy && couldBuy)
                {
                    CharacterBuyAnimation.DORestart(false);
                    CharacterRewardAnimation.DORewind();
                }
                else
                {
                    CharacterRewardAnimation.DORestart(false);
                    CharacterBuyAnimation.DORewind();
                }
            }
        }

        public void OpenMenu()
        {
            // A close still pending from a quick reopen would hide the menu again.
            CancelInvoke("DoClose");
            // Only the first child is toggled; this object stays active, so Update and the delayed
            // DoClose still run.
            transform.GetChild(0).gameObject.SetActive(true);
            OnMenuOpen();
        }

        public void CloseMenu()
        {
            // Hiding waits half a second so the backwards animations below can play; OpenMenu
            // cancels it on a quick reopen.
            Invoke("DoClose", 0.5f);
            AudioController._.SettingsOut();
            // Applies the selection made in the menu to the player as the menu closes.
            PlayerSetupManager._.SetupCharacter();

            DOTweenAnimation[] doTweenAnims = GetComponentsInChildren<DOTweenAnimation>();
            foreach (DOTweenAnimation anim in doTweenAnims)
            {
                if (anim.id != "buttonPress" && anim.id != "attention")
                {
                    // DOComplete jumps each tween to its end first, so playing backwards always
                    // runs from the fully open state.
                    anim.DOComplete();
                    anim.DOPlayBackwards();
                }
            }

        }

        /// <summary>
        /// Rewinds the panel animations to their start so the next OnMenuOpen replays them from the
        /// beginning, then hides the content and clears IsActive.
        /// </summary>
        void DoClose()
        {
            DOTweenAnimation[] doTweenAnims = GetComponentsInChildren<DOTweenAnimation>();
            foreach (DOTweenAnimation anim in doTweenAnims)
            {
                if (anim.id != "buttonPress" && anim.id != "attention")
                {
                    anim.DORewind();
                }
            }

            transform.GetChild(0).gameObject.SetActive(false);
            IsActive = false;
        }

    }
}
