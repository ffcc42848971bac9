using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework.Progress
{
    /// <summary>
    /// A simple text element that shows stat totals on the progress screen.
    /// </summary>
    public class ProgressStatItem : MonoBehaviour
    {
        /// <summary>
        /// The identifier of the progress stat item.
        /// </summary>
        public int StatID;

        /// <summary>
        /// The name of the progress stat item.
        /// </summary>
        public string StatName;

        public int Decimals;

        Text StatText;

        void Start()
        {
            // StatText is fetched in Start, so UpdateMenu must not run on this item before it has
            // started.
            StatText = transform.GetComponent<Text>();
        }

        /// <summary>
        /// Updates the progress counter.
        /// </summary>
        public void UpdateMenu()
        {
            // Reads the named stat and writes it into this element's Text, formatted with Decimals
            // places.
            Stats.StatValue statValue = Singleton<Stats.StatManager>.Instance.GetStatValue(StatName);

            if (statValue.type == Stats.StatValue.StatValueType.Undefined)
                statValue.SetValue<int>(0);

            // Decimals of 2 produces the format "N2", a grouped number with two decimals.
            StatText.text = statValue.ToString("N" + Decimals.ToString());
        }


    }
}
