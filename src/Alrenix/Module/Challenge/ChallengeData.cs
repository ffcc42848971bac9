using UnityEngine;
using Alrenix.Framework.Stats;

namespace Alrenix.Module.Challenge
{
    /// <summary>
    /// How a challenge value is applied: as is, multiplied, or added.
    /// </summary>
    public enum ChallengeValueType
    {
        Normal,
        Multiplier,
        Addition
    }

    /// <summary>
    /// Role of a condition for a challenge: none, causes failure, required, or held during
    /// progress.
    /// </summary>
    public enum ChallengeConditionType
    {
        None,
        Failure,
        Required,
        During
    }
}
