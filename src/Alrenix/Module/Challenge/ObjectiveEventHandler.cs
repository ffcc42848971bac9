/*
 * Adds to a challenge model's progress when a game event fires. CreateEvent attaches the model and
 * must run before ExecuteEvent. The step defaults to 1, and a second argument equal to
 * Stat.RewardCode cancels the update.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Stats;
namespace Alrenix.Module.Challenge
{
    public class ObjectiveEventHandler : IChallengeEventHandler<IChallengeModel>
    {
        private IChallengeModel challengeModel;

        public void CreateEvent(IChallengeModel receiver)
        {
            challengeModel = receiver;
        }

        public void ExecuteEvent(object sender, GameEventArgs args)
        {
            object[] values = args.GetArgs();
            int amount = 1;
            if (values != null && values.Length > 0)
            {
                // A boxed int unpacks here, while null or any other type gives null, so a string
                // argument leaves the amount at 1.
                int? firstArg = values[0] as int?;
                if (firstArg != null)
                {
                    amount = firstArg.Value;
                }

                if (values.Length > 1)
                {
                    int? secondArg = values[1] as int?;
                    if (secondArg != null && secondArg == Stat.RewardCode)//OnChallengeReplayed
                    {
                        return;
                    }
                }
            }

            challengeModel.UpdateProgress(amount);//Goes to ChallengeModel
        }
    }
}
