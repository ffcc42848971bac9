using System.Collections.Generic;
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

    /// <summary>
    /// One challenge of the settings list: the objective event counted toward the target, the
    /// conditions, how the target grows on each pass over the list, and the description.
    /// </summary>
    [System.Serializable]
    public class ChallengeData
    {
        // Short name of the objective, e.g. "Heart".
        public string objective;

        // Event whose int argument (1 by default) is added to the progress, e.g. "OnPickupHeart".
        public string objectiveEvent;

        // Description shown by the views; {0} is replaced by the target, {1} by the secondary target.
        public string description;

        // Progress needed (X).
        public int target;

        // Runs that must reach the target (Z); 0 or 1 means one run.
        public int secondaryTarget;

        // How the target grows on each pass over the list, and the step added per pass for Addition.
        public ChallengeValueType valueType;
        public int valueStep;

        // Progress starts from zero at every run instead of adding up over runs.
        public bool singleRun;

        // The progress must equal the target; going past it fails the run.
        public bool exact;

        public List<ChallengeCondition> conditions = new List<ChallengeCondition>();

        public string GetObjective()
        {
            return objective;
        }

        /// <summary>
        /// Target on the given pass (1 for the first): as is, times the pass, or plus one step per
        /// later pass.
        /// </summary>
        public int GetTarget(int iteration)
        {
            if (valueType == ChallengeValueType.Multiplier)
            {
                return target * iteration;
            }
            if (valueType == ChallengeValueType.Addition)
            {
                return target + valueStep * (iteration - 1);
            }
            return target;
        }
    }

    /// <summary>
    /// A condition of a challenge: its role, the event that fires it, and for During the event that
    /// ends it.
    /// </summary>
    [System.Serializable]
    public class ChallengeCondition
    {
        public ChallengeConditionType type;
        public string eventName;
        public string endEventName;
    }
}
