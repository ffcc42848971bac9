/*
 * Shows the number of unlocked characters over the total on a menu button, with the default
 * character counted on both sides. The text refreshes in Start and again on each enable once the
 * manager exists.
 */
using Alrenix.Framework.Utility;
using UnityEngine;
using UnityEngine.UI;

/*
 * Attach to the menu character button. Controls the
 * unlock progress display.
 */
namespace Alrenix.Module.Character
{
    public class CharacterMenuButton : MonoBehaviour
    {
        // Text showing unlock progress.
        public Text progressText;

        private void Start ()
        {
            Reload();
        }
        void OnEnable()
        {
            // The refresh is skipped on enable when no manager exists yet; Start refreshes without
            // this check.
            if (Singleton<CharacterManager>.InstanceExists())
            {
                Reload();
            }
        }

        private void Reload()
        {
            progressText.text = Singleton<CharacterManager>.Instance.GetUnlockedCount() + "/" + Singleton<CharacterManager>.Instance.GetUnlockableTotal();
        }

        private void OnReloadEvent()
        {
            Reload();
        }
    }
}
