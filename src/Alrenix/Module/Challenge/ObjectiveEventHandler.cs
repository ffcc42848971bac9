using Alrenix.Framework.Events;
using Alrenix.Framework.Stats;
namespace Alrenix.Module.Challenge
{
    /// <summary>
    /// Turns an objective event into a progress step on the challenge model.
    /// </summary>
    public class ObjectiveEventHandler : IChallengeEventHandler<IChallengeModel>
    {
        private IChallengeModel challengeModel;

        public void CreateEvent(IChallengeModel receiver)
        {
            challengeModel = receiver;
        }

        public void ExecuteEvent(object sender, GameEventArgs args)
        {
            object[] results = args.GetArgs();
            // The step defaults to 1 when there are no args or the first arg is not an int.
            int num = 1;
            if (results != null && results.Length > 0)
            {
                int? tempNum = results[0] as int?;
                if (tempNum != null)
                {
                    num = tempNum.Value;
                }

                if (results.Length > 1)
                {
                    int? tempParam1 = results[1] as int?;
                    // A second int arg equal to this constant makes the event add no progress.
                    if (tempParam1 != null && tempParam1 == Stat.RewardCode)//OnChallengeReplayed
                    {
                        return;
                    }
                }
            }

            challengeModel.UpdateProgress(num);//Goes to ChallengeModel
        }
    }
}
