/*
 * Contract for setting up a receiver's event and handling raised game events.
 */
using Alrenix.Framework.Events;

namespace Alrenix.Module.Challenge
{
    public interface IChallengeEventHandler<T>
    {
        void CreateEvent(T receiver);
        void ExecuteEvent(object sender, GameEventArgs args);
    }
}
