/*
 * Lets a component report whether it is currently locked.
 */
namespace SELDATRO.RuntimeEngine
{
    public interface ILockingComponent
    {
        bool IsLocked { get; }
    }
}
