using UnityEngine;

namespace Alrenix.Framework.Events
{
    /// <summary>
    /// Marks a string field that holds the name of a game event, so the inspector can offer the
    /// event names. No effect at run time.
    /// </summary>
    public class EventAttribute : PropertyAttribute
    {
    }
}
