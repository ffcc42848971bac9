/*
 * Runs the attached challenge model's completion check each time the event fires and ignores the
 * event arguments. The model comes from the constructor and can be replaced later through
 * CreateEvent.
 */
using Alrenix.Framework.Events;
namespace Alrenix.Module.Challenge
{
    public class OnCompletionCheckEventHandler : IChallengeEventHandler<IChallengeModel>
    {
        private IChallengeModel challengeModel;

        public OnCompletionCheckEventHandler(IChallengeModel receiver)
        {
            challengeModel = receiver;
        }

        public void CreateEvent(IChallengeModel receiver)
        {
            challengeModel = receiver;
        }

        public void ExecuteEvent(object sender, GameEventArgs args)
        {
            challengeModel.CompletionCheck();
        }
    }
}
