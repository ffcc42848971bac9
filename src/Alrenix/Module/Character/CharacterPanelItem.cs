/*
 * UI entry for one character in the selection panel. Init finds the CharacterItem whose Name
 * equals charName and clears the description when the name is empty, nothing matches, or the item
 * lacks Description or DescriptionTermData; otherwise the text is left as it is. GoToThis selects
 * the item only if it is unlocked and scrolls to its array position in either case.
 */
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Module.Character
{
    public class CharacterPanelItem : MonoBehaviour
    {
        public Text Name;
        public Image Image;
        public GameObject Lock;
        public GameObject LikePanel;
        public Text description;

        [HideInInspector]
        public string charName;
        [HideInInspector]
        public int unlockValue;

        [HideInInspector]
        public CharacterItem item;
        
        public void Init()
        {
            if (!charName.Equals(string.Empty))
            {
                // Find returns the first match, so when two characters share a name the earlier
                // one in the list is used.
                item = Singleton<CharacterManager>.Instance.CharacterSettings.Characters.Find((CharacterItem x) => x.Name.Equals(charName));
                if (item != null)
                {
                    if (item.Description.Equals(string.Empty) || item.DescriptionTermData.Equals(string.Empty))
                    {
                        description.GetComponent<Text>().text = string.Empty;
                    }
                }
                else
                {
                    description.GetComponent<Text>().text = string.Empty;
                }
            }
            else
            {
                description.GetComponent<Text>().text = string.Empty;
            }
        }

        public void GoToThis()
        {
            // item must already be set, normally by Init finding a match.
            if (Singleton<CharacterManager>.Instance.CharactersUnlocked[item.ID])
                CharacterSelect._.SelectedCharacter = item;
            CharacterSelect._.scroll.GoToCharacterID(CharacterSelect._.panel.GetCharacterArrayPos(item), false);
        }
    }

}
