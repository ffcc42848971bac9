/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using Alrenix.Module.Character;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Alrenix.Module.Character
{
    public class CharacterUnlockMenu : MonoBehaviour
    {
        
    }
}
