namespace Alrenix.Module.Challenge
{
    /// <summary>
    /// The current challenge: progress toward the target of this pass, runs that reached it, and the
    /// condition flags re-armed at every run start.
    /// </summary>
    public class ChallengeModel : IChallengeModel
    {
        private ChallengeData challengeData;
        private int challengeIndex;
        private int challengeIteration;
        private int challengeNumber;
        private int target;
        private int progress;
        private int secondaryProgress;

        private bool defaultProgressAllowed = true;
        private bool progressAllowed = true;
        private bool defaultConditionValue = true;
        private bool conditionReached = true;
        private bool failed;
        private bool completed;

        public ChallengeModel(ChallengeData challengeData, int challengeIndex, int challengeIteration, int challengeNumber, int progress, int secondaryProgress)
        {
            this.challengeData = challengeData;
            this.challengeIndex = challengeIndex;
            this.challengeIteration = challengeIteration;
            this.challengeNumber = challengeNumber;
            this.progress = progress;
            this.secondaryProgress = secondaryProgress;
            target = challengeData.GetTarget(challengeIteration);
        }

        /// <summary>
        /// Called at every run start.
        /// </summary>
        public void StartChallenge()
        {
            progressAllowed = defaultProgressAllowed;
            conditionReached = defaultConditionValue;
            failed = false;
            if (challengeData.singleRun)
            {
                progress = 0;
            }
        }

        public void UpdateProgress(int amount)
        {
            if (progressAllowed)
            {
                progress += amount;
            }
        }

        public void SetDefaultProgressAllowed(bool value)
        {
            defaultProgressAllowed = value;
            progressAllowed = value;
        }

        public void SetDefaultConditionValue(bool value)
        {
            defaultConditionValue = value;
            conditionReached = value;
        }

        public void ToggleProgressAllowed(bool value)
        {
            progressAllowed = value;
        }

        public void SetConditionReached(bool value)
        {
            conditionReached = value;
        }

        // A Failure condition fired: this run cannot complete the challenge.
        public void Fail()
        {
            failed = true;
        }

        /// <summary>
        /// Called at the end of a run: a run that met the target counts toward the secondary target.
        /// </summary>
        public void CompletionCheck()
        {
            if (!completed && TargetReached())
            {
                secondaryProgress++;
                completed = secondaryProgress >= challengeData.secondaryTarget;
            }
        }

        public bool IsCompleted()
        {
            return completed;
        }

        // True once this run meets everything the challenge asks, before the end-of-run check.
        public bool IsCurrentlyComplete()
        {
            return completed || (TargetReached() && secondaryProgress + 1 >= challengeData.secondaryTarget);
        }

        // False once this run can no longer complete the challenge.
        public bool IsCompletable()
        {
            return !failed && !(challengeData.exact && progress > target);
        }

        /// <summary>
        /// True when the progress is at least x of the target and the secondary progress at least
        /// z of the secondary target (if there is one).
        /// </summary>
        public bool GetPartialCompletion(float x, float z)
        {
            return progress >= x * target && (challengeData.secondaryTarget <= 0 || secondaryProgress >= z * challengeData.secondaryTarget);
        }

        public string GetDescription()
        {
            return string.Format(challengeData.description, target, challengeData.secondaryTarget);
        }

        private bool TargetReached()
        {
            return !failed && conditionReached && PrimaryTargetAchieved();
        }

        public ChallengeData GetChallengeData()
        {
            return challengeData;
        }

        public int GetChallengeIndex()
        {
            return challengeIndex;
        }

        public int GetChallengeIteration()
        {
            return challengeIteration;
        }

        public int GetChallengeNumber()
        {
            return challengeNumber;
        }

        public int GetProgress()
        {
            return progress;
        }

        public int GetSecondaryProgress()
        {
            return secondaryProgress;
        }

        public int GetTarget()
        {
            return target;
        }

        public int GetSecondaryTarget()
        {
            return challengeData.secondaryTarget;
        }

        public bool PrimaryTargetAchieved()
        {
            if (challengeData.exact)
            {
                return progress == target;
            }
            return progress >= target;
        }
    }
}
