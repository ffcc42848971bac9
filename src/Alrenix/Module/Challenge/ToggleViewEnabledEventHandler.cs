/*
 * Enables or disables a challenge view from a game event by passing the first event argument,
 * which must be a bool, to ToggleEnabled. The parameterless constructor leaves the view null, so
 * CreateEvent has to attach one before the event fires.
 */
using Alrenix.Framework.Events;
namespace Alrenix.Module.Challenge
{
    public class ToggleViewEnabledEventHandler : IChallengeEventHandler<ChallengeView>
    {
        private ChallengeView view;

        // Constructor.
        public ToggleViewEnabledEventHandler()
        {
        }

        // Attaching a view to the event.
        public void CreateEvent(ChallengeView receiver)
        {
            view = receiver;
        }

        public void ExecuteEvent(object sender, GameEventArgs args)
        {
            var param = (bool)args.GetArgs()[0];

            view.ToggleEnabled(param);
        }
    }
}
