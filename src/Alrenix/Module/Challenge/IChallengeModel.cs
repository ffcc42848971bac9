/*
 * Contract for one running challenge. Its callbacks start the challenge, add progress, set or
 * toggle whether progress and conditions count, and check completion. Its getters expose the data,
 * index, iteration, number, and the primary and secondary progress and targets.
 */
namespace Alrenix.Module.Challenge
{
    public interface IChallengeModel
    {
        //callbacks
        void StartChallenge();
        void UpdateProgress(int amount);
        void SetDefaultProgressAllowed(bool value);
        void SetDefaultConditionValue(bool value);
        void ToggleProgressAllowed(bool value);
        void SetConditionReached(bool value);
        void CompletionCheck();

        //getters
        ChallengeData GetChallengeData();
        int GetChallengeIndex();
        int GetChallengeIteration();
        int GetChallengeNumber();
        int GetProgress();
        int GetSecondaryProgress();
        int GetTarget();
        int GetSecondaryTarget();
        bool PrimaryTargetAchieved(); 
    }

}
