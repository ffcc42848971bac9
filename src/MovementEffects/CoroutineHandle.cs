/*
 * Declares a sealed, empty handle class with no members.
 */
namespace MovementEffects
{
    public sealed class CoroutineHandle
    {

    }
}
