using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Module.Challenge
{
    /// <summary>
    /// Asset holding the list of challenges. The list repeats to reach the hundred challenges the
    /// views count to.
    /// </summary>
    [CreateAssetMenu(fileName = "Challenge Settings", menuName = "Challenge Settings")]
    public class ChallengeSettings : ScriptableObject
    {
        [SerializeField]
        public List<ChallengeData> challenges = new List<ChallengeData>();

        /// <summary>
        /// Returns the ChallengeData at the given index, wrapped around the list.
        /// </summary>
        public ChallengeData GetChallengeData(int challengeIndex)
        {
            return challenges[challengeIndex % challenges.Count];
        }

        /// <summary>
        /// Returns the amount of challenges in the list.
        /// </summary>
        public int GetChallengesAmount()
        {
            return challenges.Count;
        }
    }
}
