/*
 * Shows or hides a challenge view's skip button from a game event. The first event argument must
 * be a boxed bool, or the cast in ExecuteEvent throws. The view comes from the constructor or from
 * CreateEvent.
 */
using Alrenix.Framework.Events;
namespace Alrenix.Module.Challenge
{
    public class ToggleSkipButtonEventHandler : IChallengeEventHandler<ChallengeView>
    {
        private ChallengeView view;

        // Constructor.
        public ToggleSkipButtonEventHandler(ChallengeView receiver)
        {
            this.view = receiver;
        }

        public void CreateEvent(ChallengeView receiver)
        {
            view = receiver;
        }

        public void ExecuteEvent(object sender, GameEventArgs args)
        {
            var param = (bool)args.GetArgs()[0];

            view.ToggleSkipButton(param);
        }
    }
}
