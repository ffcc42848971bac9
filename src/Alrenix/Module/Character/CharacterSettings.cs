/*
 * Asset holding the character list, categories and pricing that the character select code reads.
 * Characters are found by their ID field and categories by their index in Categories, which is
 * what a character's CategoryInt refers to. GetFreshID gives the smallest positive ID that no
 * character uses yet.
 */
using System.Collections.Generic;
using UnityEngine;
using Alrenix.Framework.Inventory.Price;

namespace Alrenix.Module.Character
{
    [CreateAssetMenu(fileName = "CharacterSettings1", menuName = "Alrenix Template/Character Settings")]
    public class CharacterSettings : ScriptableObject
    {
        public Framework.Stats.StatsData StatsData;

        [Header("List of characters")]
        public List<CharacterItem> Characters;

        [Header("Default Character")]
        public CharacterItem DefaultCharacter;
        public Sprite DefaultPreviewImage;
        public GameObject DefaultTrailParticles;
        public GameObject DefaultDeathParticles;

        [Header("Special Characters")]
        public CharacterItem LikeToUnlockCharacter;
        public Sprite HiddenCharacterPreview;

        [Header("CharacterCategories")]
        public CharacterCategory[] Categories;
        public int InitialFixedUnlockOrderCount;
        public int[] InitialFixedUnlockOrderInt; // Specific character ids to unlock first, in order
        public string[] InitialFixedUnlockOrder;

        [Header("Progress")]
        public bool IncludeInProgress;
        public int ProgressSortPriority;

        [Header("Price")]
        public PriceItem PriceItem;

        [System.Serializable]
        public struct CharacterCategory
        {
            public List<CharacterItem> Characters;
            public string Name;
            public Color Color;
            public bool HideLockedCharacters;
            public bool IncludeInUnlockingMachine;
            public string CategoryTermName;
        }

        /// <summary>
        /// Linear search; returns null when no character has that ID.
        /// </summary>
        public CharacterItem GetCharacterFromID(int id)
        {
            for (int i = 0; i < Characters.Count; i++)
            {
                if (Characters[i].ID == id) return Characters[i];
            }
            return null;
        }

        /// <summary>
        /// There is no bounds check: id must be a valid index into Categories.
        /// </summary>
        public CharacterCategory GetCategoryFromID(int id)
        {
            return Categories[id];
        }

        public string[] GetCategoryNames()
        {
            string[] categoryNames = new string[Categories.Length];
            for (int i = 0; i < Categories.Length; i++)
            {
                categoryNames[i] = Categories[i].Name;
            }
            return categoryNames;
        }

        /// <summary>
        /// Each entry keeps the index of its category; categories excluded from the unlocking
        /// machine get a "(Do not use)/" prefix.
        /// </summary>
        public string[] GetUnlockCategoryNames()
        {
            string[] categoryNames = new string[Categories.Length];
            for (int i = 0; i < Categories.Length; i++)
            {
                if (Categories[i].IncludeInUnlockingMachine)
                {
                    categoryNames[i] = Categories[i].Name;
                }
                else
                {
                    categoryNames[i] = "(Do not use)/" + Categories[i].Name;
                }
            }
            return categoryNames;
        }

        public int GetFreshID()
        {
            // Whenever compareID is found, it is increased and the scan restarts from the first
            // character, since i is set to -1 and the loop's i++ makes it 0. Example: IDs 1, 2, 4
            // give 3; an empty list gives 1.
            int compareID = 1;

            for (int i = 0; i < Characters.Count; i++)
            {
                if (Characters[i].ID == compareID)
                {
                    i = -1;
                    compareID++;
                }
            }

            return compareID;
        }

    }
}
