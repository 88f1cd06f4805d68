/*
 * Contract that exposes a CanDrag flag and an OnDropped callback.
 */
namespace Sydefen.UI.UserManagementControl.Contracts
{
    public interface IDragAbleItem
    {
        bool CanDrag
        {
            get;
        }

        void OnDropped();
    }
}
