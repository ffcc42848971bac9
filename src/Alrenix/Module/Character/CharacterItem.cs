/*
 * Asset that holds one character's data: its ID, category, display text, visuals and unlock
 * requirement. CharacterManager indexes its unlock array and its save keys by ID and groups random
 * unlocks by CategoryInt.
 */
using Newtonsoft.Json;
using UnityEngine;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Saving;

namespace Alrenix.Module.Character
{
    [CreateAssetMenu(fileName = "CharacterItem1", menuName = "Alrenix Template/Character Item")]
    public class CharacterItem : ScriptableObject
    {
        [Header("Prereqs")]
        public CharacterSettings CharacterSettings;
        public StatsData StatSettings;
        public int ID;
        public string DescriptionTermData;
        public int CategoryInt;
        public string Category;

        [Header("Data")]
        public string Name = "Badass Character";
        public string Description = "rank 10";

        [Header("Visuals")]
        public GameObject Model;
        public Sprite PreviewImage;
        public GameObject TrailParticles;
        public GameObject DeathParticles;


        [Header("UnlockRequirement")]
        public bool UnlockRequirement;
        public int StatisticInt;
        public string Statistic;
        public int Value;

        /// <summary>
        /// True for characters with no unlock requirement, which are the only ones the manager's
        /// random unlock pool accepts.
        /// </summary>
        public bool IsUnlockMachineCharacter()
        {
            return !UnlockRequirement;
        }

        public Sprite GetPreviewImage()
        {
            // Falls back to the shared default image from CharacterSettings when this character
            // has no preview image of its own.
            return (PreviewImage != null) ? PreviewImage : CharacterSettings.DefaultPreviewImage;
        }
    }

}
