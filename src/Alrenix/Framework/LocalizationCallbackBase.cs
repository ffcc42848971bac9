/*
 * Component whose overridable GetReplacedStat returns a fixed placeholder string by default.
 */
using UnityEngine;

namespace Alrenix.Framework
{
    public class LocalizationCallbackBase : MonoBehaviour
    {

        public virtual string GetReplacedStat()
        {
            return "REPLACED STAT";
        }
    }
}
