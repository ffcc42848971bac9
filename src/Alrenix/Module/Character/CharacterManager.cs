/*
 * Singleton that tracks which characters are unlocked in a bool array indexed by character ID,
 * filled from saved flags on Awake. A random unlock first picks a category, from a fixed order for
 * the first unlocks and at random after that, then a random eligible character in it; eligible
 * means locked, with no unlock requirement and not the default character. Each unlock is saved
 * under a per-ID key, and random unlocks are also announced through the UnlockEvent game event.
 * Start prices the next purchase and saves two availability flags.
 */
using UnityEngine;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Events;
using System.Collections.Generic;
using System.Linq;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Saving;

namespace Alrenix.Module.Character
{
    public class CharacterManager : Singleton<CharacterManager>
    {
        public CharacterSettings CharacterSettings;
        /// <summary>
        /// Indexed by character ID, not by list position. Its length is the highest ID plus one, so
        /// slots for IDs that no character uses stay false.
        /// </summary>
        public bool[] CharactersUnlocked;
        public string UnlockMessage;
        /// <summary>
        /// Name of the game event raised after each random unlock, carrying the unlocked character.
        /// </summary>
        public string UnlockEvent;
        public CharacterItem UnlockedCharacter;
        /// <summary>
        /// Price of the next character purchase. It is computed once in Start and not recomputed by
        /// later unlocks in this class.
        /// </summary>
        public int CharacterBuyCost;

        /// <summary>
        /// Runs before Start, so the unlock array exists when Start counts unlocked characters.
        /// </summary>
        protected override void AwakeSingleton()
        {
            SetDefaultUnlocks();
        }

        void Update()
        {
            // Debug aid: pressing Return logs the flag for ID 6 when the array is long enough to
            // hold that slot.
            if (Input.GetKeyDown(KeyCode.Return) && CharactersUnlocked.Length > 6)
            {
                Debug.Log("CharactersUnlocked[6] = " + CharactersUnlocked[6]);
            }
        }

        void Start()
        {
            CharacterBuyCost = Singleton<CharacterManager>.Instance.CharacterSettings.PriceItem.GetPrice("StartPrice");

            // The price grows with each unlocked non-default character: StartPrice 100,
            // IncreasePrice 50 and three unlocked gives 100 + 3 × 50 = 250.
            CharacterBuyCost += Singleton<CharacterManager>.Instance.GetUnlockedCount(false) * Singleton<CharacterManager>.Instance.CharacterSettings.PriceItem.GetPrice("IncreasePrice");

            CheckUnlockableCharacters();
        }

        public void DeleteSaves()
        {
            SaveManager.DeleteAndStopSaving();
        }

        private class CharacterSaveKeys : SaveIdentifier
        {
            public static readonly SaveKeyPair IsCharacterUnlockAvailable = new SaveKeyPair("CharacterModule__isCharacterUnlockAvailable", SaveObjectType.Boolean);
            public static readonly SaveKeyPair AllPurchasableCharactersUnlocked = new SaveKeyPair("CharacterModule__allPurchasableCharactersUnlocked", SaveObjectType.Boolean);
        }

        /// <summary>
        /// Saves whether a random unlock can be bought now, meaning an eligible category exists and
        /// TotalCurrency is at least CharacterBuyCost. It also saves whether nothing is left to
        /// unlock, which is true exactly when CanUnlockRandomCharacter is false, whatever the
        /// currency.
        /// </summary>
        private void CheckUnlockableCharacters()
        {
            bool isCharacterUnlockAvailable = false;
            bool allUnlockable = true;
            if (this.CanUnlockRandomCharacter())
            {
                allUnlockable = false;

                // Set as available if have enough currency
                if (Singleton<StatManager>.Instance.GetStatFromName("TotalCurrency").value.GetValue<int>() >= CharacterBuyCost)
                {
                    isCharacterUnlockAvailable = true;
                }
            }
            SaveManager.Save<bool>(isCharacterUnlockAvailable, CharacterSaveKeys.IsCharacterUnlockAvailable.identifier);
            SaveManager.Save<bool>(allUnlockable, CharacterSaveKeys.AllPurchasableCharactersUnlocked.identifier);
        }

        public void SetDefaultUnlocks()
        {
            // The array is built only once; an existing non-empty array is kept as it is. It is
            // indexed by ID, so it runs to the highest ID (IDs may start at 1).
            if (null == CharactersUnlocked || CharactersUnlocked.Length == 0)
            {
                // IDs 1, 2 and 5 give a length of 6, with slots 0, 3 and 4 left false. Max throws
                // on an empty character list.
                CharactersUnlocked = new bool[CharacterSettings.Characters.Max(c => c.ID) + 1];

                for (int i = 0; i < CharacterSettings.Characters.Count; i++)
                {
                    // The default character is always unlocked. All others read the per-ID key
                    // written by UnlockSpecific and UnlockRandomCharacter.
                    if (CharacterSettings.DefaultCharacter == CharacterSettings.Characters[i])
                    {
                        CharactersUnlocked[CharacterSettings.Characters[i].ID] = true;
                    }
                    else if (SaveManager.Load<bool>("CharacterUnlocked" + CharacterSettings.Characters[i].ID))
                    {
                        CharactersUnlocked[CharacterSettings.Characters[i].ID] = true;
                    }
                    else
                    {
                        CharactersUnlocked[CharacterSettings.Characters[i].ID] = false;
                    }
                }
            }
        }

        /// <summary>
        /// Marks every slot unlocked, including IDs with no character, in memory only; no save keys
        /// are written.
        /// </summary>
        public void UnlockAll()
        {
            CharactersUnlocked = new bool[CharacterSettings.Characters.Max(c => c.ID) + 1];

            for (int i = 0; i < CharactersUnlocked.Length; i++)
            {
                CharactersUnlocked[i] = true;
            }
        }

        /// <summary>
        /// Does nothing when no character has that ID. Unlike UnlockRandomCharacter, it does not
        /// refresh the select panel or rerun CheckUnlockableCharacters.
        /// </summary>
        public void UnlockSpecific(int id)
        {
            for (int i = 0; i < CharacterSettings.Characters.Count; i++)
            {
                if (CharacterSettings.Characters[i].ID == id)
                {
                    UnlockedCharacter = CharacterSettings.Characters[i];
                    CharactersUnlocked[UnlockedCharacter.ID] = true;
                    // The event carries the unlocked count, which includes the default character,
                    // and the total number of characters.
                    SingletonClass<GameEventManager>.Instance.Notify("Character", new GameEventArgs(this.GetUnlockedCount(), CharacterSettings.Characters.Count));
                    SaveManager.Save<bool>(true, "CharacterUnlocked" + UnlockedCharacter.ID);
                    return;
                }
            }
        }

        /// <summary>
        /// Walks the character list, so only IDs that belong to a character are counted. With
        /// countDefault false, the default character is skipped.
        /// </summary>
        public int GetUnlockedCount(bool countDefault = true)
        {
            int count = 0;

            for (int i = 0; i < CharacterSettings.Characters.Count; i++)
            {
                if (countDefault || CharacterSettings.DefaultCharacter != CharacterSettings.Characters[i])
                {
                    if (CharactersUnlocked[CharacterSettings.Characters[i].ID])
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        public int GetUnlockableTotal(bool countDefault = true)
        {
            // Subtracts one for the default character, which matches GetUnlockedCount(false).
            return CharacterSettings.Characters.Count + (countDefault ? 0 : -1);
        }

        /// <summary>
        /// For reward UI
        /// </summary>
        /// <param name="categoryID"></param>
        /// <returns></returns>
        public int GetTotalUnlocksForCategory(int categoryID)
        {
            int count = 0;
            // A category left out of the unlock machine reports zero. Otherwise every character in
            // the category counts, locked or not.
            if (!CharacterSettings.Categories[categoryID].IncludeInUnlockingMachine)
            {
                return 0;
            }
            for (int i = 0; i < CharacterSettings.Characters.Count; i++)
            {
                if (CharacterSettings.Characters[i].CategoryInt == categoryID)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Uses the same filter as the candidate pool in UnlockRandomCharacter, so a result above
        /// zero means a random unlock in this category succeeds.
        /// </summary>
        public int GetEligibleUnlocksForCategory(int categoryID)
        {
            int count = 0;
            if (!CharacterSettings.Categories[categoryID].IncludeInUnlockingMachine)
            {
                return 0;
            }
            for(int i = 0; i < CharacterSettings.Characters.Count; i++)
            {
                if (CharacterSettings.Characters[i].CategoryInt == categoryID && 
                    !CharactersUnlocked[CharacterSettings.Characters[i].ID] && 
                    !CharacterSettings.Characters[i].UnlockRequirement && 
                    CharacterSettings.Characters[i] != CharacterSettings.DefaultCharacter)
                {
                    count++;
                }
            }
            return count;
        }
        
        public int GetUnlockCategory(int unlockCount)
        {
            // Once the fixed order is used up, up to 100 random categories are tried. If none is
            // included and has an eligible character, the last category drawn is returned anyway.
            if (unlockCount >= CharacterSettings.InitialFixedUnlockOrderCount)
            {
                int categoryID = -1;
                for (int i = 0; i < 100; i++)
                {
                    categoryID = Random.Range(0, CharacterSettings.Categories.Length);
                    if (CharacterSettings.Categories[categoryID].IncludeInUnlockingMachine && GetEligibleUnlocksForCategory(categoryID) > 0)
                    {
                        break;
                    }
                }
                
                return categoryID;
            }

            // Inside the fixed order, the number of unlocked non-default characters indexes
            // InitialFixedUnlockOrderInt: with order [2, 0] and nothing unlocked, category 2 is
            // used.
            int unlockCategory = CharacterSettings.InitialFixedUnlockOrderInt[unlockCount];

            if (GetEligibleUnlocksForCategory(unlockCategory) == 0)
            {
                // A category with no eligible character moves on to the next slot: if category 2
                // is empty, slot 1 gives category 0, and past the fixed count the random search
                // takes over.
                return GetUnlockCategory(unlockCount + 1);//Recursion on the next unlock count
            }

            return CharacterSettings.InitialFixedUnlockOrderInt[unlockCount];
        }

        /// <summary>
        /// Some categories do not have an item that is eligible for unlocking.
        /// Should a category which has no eligible items result in no unlock machine result?
        /// </summary>
        /// <returns></returns>
        public bool CanUnlockRandomCharacter()
        {
            // True only when the category the next random unlock would use still has an eligible
            // character.
            int category = GetUnlockCategory(GetUnlockedCount(false));
            return GetEligibleUnlocksForCategory(category) > 0;
        }

        /// <summary>
        /// A category of -1 picks the next category the way CanUnlockRandomCharacter does. A
        /// spinWheel of false skips the unlock machine animation.
        /// </summary>
        public CharacterItem UnlockRandomCharacter(int unlockCategory = -1, bool spinWheel = true)
        {
            if (unlockCategory == -1)
            {
                unlockCategory = GetUnlockCategory(GetUnlockedCount(false));
            }

            int charactersCount = CharacterSettings.Characters.Count;
            List<CharacterItem> possibleCharacters = new List<CharacterItem>();
            // Setup characters that are not available
            for (int i = 0; i < charactersCount; i++)
            {
                if (CharacterSettings.Characters[i].CategoryInt == unlockCategory && 
                    !CharactersUnlocked[CharacterSettings.Characters[i].ID] && 
                    !CharacterSettings.Characters[i].UnlockRequirement && 
                    CharacterSettings.Characters[i] != CharacterSettings.DefaultCharacter)//Default character never unlocks naturally
                    possibleCharacters.Add(CharacterSettings.Characters[i]);
            }
            // With no candidate, nothing is changed or saved and null is returned.
            if (possibleCharacters.Count == 0)
            {
                UnlockMessage = "No characters to unlock!";
                Debug.Log(UnlockMessage);

                return null;
            }

            // Get a random character from the characters that can be unlocked
            int unlockIndex = Random.Range(0, possibleCharacters.Count);

            UnlockedCharacter = possibleCharacters[unlockIndex];

            // The animation plays only when an unlock machine exists; the unlock itself happens
            // either way.
            if (Singleton<CharacterUnlockMachine>.InstanceExists() && spinWheel)
            {
                Singleton<CharacterUnlockMachine>.Instance.OpenMenu();
                Singleton<CharacterUnlockMachine>.Instance.DoUnlockAnimation(unlockCategory);
            }

            int unlockID = -1;
            // Finds the pick by reference in the settings list. The pick came from that list, so
            // its ID is always found.
            for(int i = 0; i < CharacterSettings.Characters.Count; i++)
            {
                if(UnlockedCharacter == CharacterSettings.Characters[i])
                {
                    unlockID = CharacterSettings.Characters[i].ID;
                    break;
                }
            }
            CharactersUnlocked[unlockID] = true;
            UnlockMessage = "Character unlocked!\n" + UnlockedCharacter.ID + " - " + UnlockedCharacter.Name + " (" + UnlockedCharacter.Category + ")";
            Debug.Log(UnlockMessage);

            // Ensure reloading of available characters
            if (Singleton<CharacterSelectPanel>.InstanceExists() &&
                Singleton<CharacterSelectPanel>.Instance.IsAvailable())
            {
                // The selection panel is refreshed only when it exists and reports itself
                // available.
                Singleton<CharacterSelectPanel>.Instance.Reload();
            }

            // Listeners receive the unlocked character. CheckUnlockableCharacters then saves the
            // availability flags again to reflect the new state.
            SingletonClass<GameEventManager>.Instance.Notify(UnlockEvent, new GameEventArgs(UnlockedCharacter));
            CheckUnlockableCharacters();
            // Stores the unlock under the key that SetDefaultUnlocks reads on the next load.
            SaveManager.Save<bool>(true, "CharacterUnlocked" + UnlockedCharacter.ID);
            return UnlockedCharacter;
        }

        /// <summary>
        /// return the character position in categorie based on characterID
        /// </summary>
        /// <param name="CharacterID"></param>
        /// <returns></returns>
        public int GetPositionInCatergory(int CharacterID, int categorieID)
        {
            // Counts only characters of the given category, in list order: if category 1 holds IDs
            // 4, 7 and 9, ID 9 is at position 2.
            int charPos = 0;
            foreach (CharacterItem ci in CharacterSettings.Characters)
            {
                if (ci.CategoryInt == categorieID)
                {
                    if (ci.ID == CharacterID)
                        return charPos;
                    charPos++;
                }
            }

            // An ID not found in the category also gives 0, the same value as the first position.
            return 0;
        }
    }

}
