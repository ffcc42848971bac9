/*
 * Marks a challenge's required condition as reached when its event fires. CreateEvent attaches the
 * model and resets the condition to false, so it must run before ExecuteEvent.
 */
using Alrenix.Framework.Events;
namespace Alrenix.Module.Challenge
{
    public class RequiredConditionEventHandler : IChallengeEventHandler<IChallengeModel>
    {
        private IChallengeModel challengeModel;

        public void CreateEvent(IChallengeModel receiver)
        {
            challengeModel = receiver;
            challengeModel.SetDefaultConditionValue(false);
        }

        public void ExecuteEvent(object sender, GameEventArgs args)
        {
            challengeModel.SetConditionReached(true);
        }
    }
}
