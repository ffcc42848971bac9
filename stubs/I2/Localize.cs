// Stand-in for the I2 Localization plugin: puts a term's translation on the Text of its object,
// after LocalizeEvent (the modify callback) has had the chance to edit MainTranslation.

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public static string MainTranslation;

        public string mTerm = "";
        public string mTermSecondary = "";
        public UnityEvent LocalizeEvent = new UnityEvent();

        void OnEnable()
        {
            OnLocalize();
        }

        public void SetTerm(string primary, string secondary = null)
        {
            if (primary != null)
                mTerm = primary;
            if (secondary != null)
                mTermSecondary = secondary;
            OnLocalize();
        }

        public void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm))
                return;
            MainTranslation = LocalizationManager.GetTranslation(mTerm);
            LocalizeEvent.Invoke();
            Text text = GetComponent<Text>();
            if (text != null)
                text.text = MainTranslation;
        }
    }
}
