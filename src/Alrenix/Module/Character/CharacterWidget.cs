/*
 * Shows how much more currency the player needs to buy a character, recalculated each time the
 * widget is enabled.
 */
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Module.Character
{
    public class CharacterWidget : MonoBehaviour
    {
        public Text CurrencyValue;

        void OnEnable()
        {
            int currentCurrency = Singleton<StatManager>.Instance.GetStatFromName("TotalCurrency").value.GetValue<int>();
            int characterBuyCost = Singleton<CharacterManager>.Instance.CharacterBuyCost;
            // Clamped so it never shows a negative amount. Example: cost 500 with 320 owned shows
            // 180; with 600 owned it shows 0.
            CurrencyValue.text = Mathf.Max(characterBuyCost -currentCurrency, 0).ToString();
        }
    }
}
