/*
 * Builds and reads the scrolling strip of character cells. Reload destroys the old cells, creates
 * one per character in CharacterSettings with dividers between categories, records each cell's
 * offset as a snap point and hands that list to the CharacterSelectScroll held by CharacterSelect.
 * Every frame Update maps the scroll position back to a character through those snap points, makes
 * it the selection when it is unlocked, and colours the indicator and title by its category. Snap
 * point i matches Characters[i], which is why GetCharacterArrayPos results can be passed to
 * GoToCharacterID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Alrenix.Framework.Utility;

namespace Alrenix.Module.Character
{
    public class CharacterSelectPanel : Singleton<CharacterSelectPanel>
    {

        public GameObject scrollBar;
        public GameObject characterPrefab;
        public GameObject dividerPrefab;

        public Text unlockRateText;
        public Text characterTag;
        public Image selectionIndicator;
        public Image panelTitle;

        public Material unlockedCharacterMaterial;
        public Material lockedCharacterMaterial;

        /// <summary>
        /// Taken from CharacterSelect._ in Start; OnEnable also uses it as a sign that Start has
        /// run.
        /// </summary>
        private CharacterSelect menuCharacter;

        public I2.Loc.Localize tempDescriptionText;

        private void Start()
        {
            menuCharacter = CharacterSelect._;
            Reload();
        }

        protected override void AwakeSingleton()
        {

        }

        /// <summary>
        /// True only while this object and all its parents are active.
        /// </summary>
        public bool IsAvailable()
        {
            return gameObject.activeInHierarchy;
        }

        private void OnEnable()
        {
            // We only need to reload on re-enable if the character select has already initialised once
            if (menuCharacter)
            {
                Reload();
            }
        }

        private void Update()
        {

            // The character under the view changes the selection only when unlocked, so scrolling
            // onto a locked cell keeps the last unlocked one selected while the colours follow the
            // locked cell.
            if (GetCurrentCharacterItem() != null)
            {
                // CharactersUnlocked is indexed by character ID, not by list position.
                if (CharacterManager.InstanceExists() && GetCurrentCharacterItem() != null && CharacterManager.Instance.CharactersUnlocked[GetCurrentCharacterItem().ID] == true)
                {
                    menuCharacter.SelectedCharacter = GetCurrentCharacterItem();
                }

                // The tag is rewritten every frame with the word LangMgr returns for the key
                // "common".
                characterTag.text = LangMgr.Instance().getWord("common");
                if (tempDescriptionText != null && menuCharacter.SelectedCharacter != null)
                {
                    // The description follows SelectedCharacter, which can differ from the cell
                    // under view when that cell is locked.
                    tempDescriptionText.SetTerm(menuCharacter.SelectedCharacter.DescriptionTermData, null);
                }

                Color colorToCheck = CharacterManager.Instance.CharacterSettings.GetCategoryFromID(GetCurrentCharacterItem().CategoryInt).Color;
                // The category colour is copied to the indicator and title, keeping the
                // indicator's own alpha; nothing is assigned while both already match.
                if (colorToCheck != selectionIndicator.color || colorToCheck != panelTitle.color)
                {
                    colorToCheck.a = selectionIndicator.color.a;
                    selectionIndicator.color = colorToCheck;
                    panelTitle.color = colorToCheck;
                }
            }
        }

        /// <summary>
        /// Rebuilds the strip from scratch; menuCharacter must be set, since the snap points are
        /// written to its scroll.
        /// </summary>
        public void Reload()
        {
            CharacterItem[] characters = CharacterManager.Instance.CharacterSettings.Characters.ToArray();

            // Remove all previous child objects
            foreach (Transform child in scrollBar.transform)
            {
                // Destroy is deferred to the end of the frame, so the old children are still under
                // scrollBar while the new ones are added.
                Destroy(child.gameObject);
            }

            List<float> defaultSnaps = new List<float>();

            // Starting at -1 keeps a divider from appearing before the first cell. Each cell adds
            // 400 to the running offset and each divider 100; example: categories 0, 0, 1 give
            // snap points 0, 400 and 900.
            int lastCategoryInt = -1;
            float cPos = 0f;
            foreach (CharacterItem ci in characters)
            {
                if (lastCategoryInt >= 0 && ci.CategoryInt != lastCategoryInt)
                {
                    // Add divider
                    GameObject divider = Instantiate(dividerPrefab, scrollBar.transform);
                    divider.SetActive(true);
                    // Scale and z are reset after parenting, keeping the x and y the instance got.
                    divider.transform.localScale = Vector3.one;
                    divider.transform.localPosition = new Vector3(divider.transform.localPosition.x, divider.transform.localPosition.y, 0f);
                    cPos += 100f;
                }

                // Instantiate new panel character cell
                GameObject newCell = Instantiate(characterPrefab, scrollBar.transform);
                newCell.SetActive(true);
                newCell.transform.localScale = Vector3.one;
                newCell.transform.localPosition = new Vector3(newCell.transform.localPosition.x, newCell.transform.localPosition.y, 0f);

                // Only cells get snap points, so index i of the list stays aligned with
                // Characters[i]; dividers only widen the gap.
                defaultSnaps.Add(cPos);
                cPos += 400f;

                CharacterPanelItem cpi = newCell.GetComponent<CharacterPanelItem>();
                if (CharacterManager.Instance.CharactersUnlocked[ci.ID])
                {
                    cpi.charName = ci.Name;
                    cpi.Name.text = ci.Name;
                    cpi.Image.sprite = ci.GetPreviewImage();
                    cpi.Lock.SetActive(false);
                    cpi.LikePanel.SetActive(false);
                    cpi.description.gameObject.SetActive(false);

                    if (unlockedCharacterMaterial != null)
                    {
                        cpi.Image.material = unlockedCharacterMaterial;
                    }
                }
                else
                {
                    // The unlock value is copied only for characters with an unlock requirement.
                    if (ci.UnlockRequirement) cpi.unlockValue = ci.Value;

                    cpi.charName = ci.Name;
                    cpi.Name.text = string.Empty;
                    // Categories with HideLockedCharacters show the shared hidden preview instead
                    // of the character's own image.
                    if (CharacterManager.Instance.CharacterSettings.GetCategoryFromID(ci.CategoryInt).HideLockedCharacters)
                    {
                        cpi.Image.sprite = CharacterManager.Instance.CharacterSettings.HiddenCharacterPreview;
                    }
                    else
                    {
                        cpi.Image.sprite = ci.GetPreviewImage();
                    }

                    // Three locked states: the like-to-unlock character shows the like panel and
                    // no lock; a character whose cell has description text and whose description
                    // term is non-empty shows the lock and the description; any other shows only
                    // the lock.
                    bool isLike = (CharacterManager.Instance.CharacterSettings.LikeToUnlockCharacter == ci);
                    string description = cpi.description.text;

                    if (isLike)
                    {
                        cpi.description.gameObject.SetActive(false);
                        cpi.Lock.SetActive(false);
                        cpi.LikePanel.SetActive(true);
                    }
                    else if (description.Length > 0 && ci.DescriptionTermData.Length > 0)
                    {
                        cpi.Lock.SetActive(true);
                        cpi.description.gameObject.SetActive(true);
                        cpi.LikePanel.SetActive(false);
                    }
                    else
                    {
                        cpi.description.gameObject.SetActive(false);
                        cpi.Lock.SetActive(true);
                        cpi.LikePanel.SetActive(false);
                    }

                    if (lockedCharacterMaterial != null)
                    {
                        cpi.Image.material = lockedCharacterMaterial;
                    }
                    // Locked previews are tinted black.
                    cpi.Image.color = Color.black;
                }

                // Remembered for the divider check on the next character.
                lastCategoryInt = ci.CategoryInt;
                cpi.Init();
            }

            menuCharacter.scroll.SnapPoints = defaultSnaps;

            unlockRateText.text = GetUnlockRateText();

            // Set-up selection
            if (CharacterSelect._.SelectedCharacter != null)
            {
                // Jumps without easing to the selected character's snap point.
                CharacterSelect._.scroll.GoToCharacterID(GetCharacterArrayPos(CharacterSelect._.SelectedCharacter), true);
            }
        }

        /// <summary>
        /// Maps the strip's left offset to the nearest snap index and so to a character; returns
        /// null until menuCharacter and its scroll exist.
        /// </summary>
        public CharacterItem GetCurrentCharacterItem()
        {
            if (menuCharacter == null || menuCharacter.scroll == null)
            {
                return null;
            }

            int pos = menuCharacter.scroll.GetNearestID(scrollBar.GetComponent<RectTransform>().offsetMin.x);
            // Clamps the -1 given by an empty snap list, or an index past the last character, into
            // the list's range.
            pos = Mathf.Clamp(pos, 0, CharacterManager.Instance.CharacterSettings.Characters.Count - 1);

            return CharacterManager.Instance.CharacterSettings.Characters[pos];
        }

        /// <summary>
        /// Linear search by ID; returns -1 when the character is not in Characters.
        /// </summary>
        public int GetCharacterArrayPos(CharacterItem ci)
        {
            for (int i = 0; i < CharacterManager.Instance.CharacterSettings.Characters.Count; i++)
            {
                if (CharacterManager.Instance.CharacterSettings.Characters[i].ID == ci.ID)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Formats the unlocked and total counts, both queried with true, as for example "3/10".
        /// </summary>
        public string GetUnlockRateText()
        {
            int unlockedFree = CharacterManager.Instance.GetUnlockedCount(true);
            int totalFree = CharacterManager.Instance.GetUnlockableTotal(true);

            return unlockedFree.ToString() + "/" + totalFree.ToString();
        }
    }
}
