/*
 * Holds the name constant used for the character progress event.
 */
using Alrenix.Framework.Events;
using UnityEngine;
using Alrenix.Framework.Utility;

namespace Alrenix.Module.Character
{
    public static class CharacterEvent
    {
        public const string onCharacterProgress = "Character";
    }    
}
