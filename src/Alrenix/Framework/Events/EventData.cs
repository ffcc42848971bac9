/*
 * A ScriptableObject asset, made from the "Event Data" create menu, that holds a serialized array
 * of event names for other code to read.
 */
using UnityEngine;

namespace Alrenix.Framework.Events
{
    [CreateAssetMenu(fileName = "EventData", menuName = "Event Data")]
    public class EventData : ScriptableObject
    {
        #region VARIABLES
        [SerializeField]
        private string[] eventNames;
        #endregion

        #region PUBLIC METHODS
        public string[] GetEventNames() 
        {
            // Never returns null. Otherwise the stored array itself is returned, so changing it
            // changes the asset's data.
            if (eventNames == null)
                return new string[0];

            return eventNames;
        }
        #endregion
    }
}
