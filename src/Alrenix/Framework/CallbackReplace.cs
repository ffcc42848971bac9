using UnityEngine;
using I2.Loc;

namespace Alrenix.Framework
{
    /// <summary>
    /// Companion script for I2 addon, allows you to replace localized text with a localization callback instead.
    /// </summary>
    [RequireComponent(typeof(Localize))]
    public class CallBackReplace : MonoBehaviour
    {

        [System.Serializable]
        public struct ParameterReplace
        {
            public string parameter;
            public LocalizationCallbackBase replaceWith;
        }

        public ParameterReplace[] callbackList;

        /// <summary>
        /// Runs as the Localize modify callback, editing MainTranslation in place. Empty
        /// translations are skipped.
        /// </summary>
        public void OnModifyLocalization()
        {
            if (string.IsNullOrEmpty(Localize.MainTranslation))
                return;

            // Replacements run in list order, so a later parameter can match text inserted by an
            // earlier one.
            for (int i = 0; i < callbackList.Length; i++)
            {
                Localize.MainTranslation = Localize.MainTranslation.Replace(callbackList[i].parameter, callbackList[i].replaceWith.GetReplacedStat());
            }
        }
    }
}
