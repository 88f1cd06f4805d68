/*
 * View model with no members of its own beyond the invisible component base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.PushNotificationSender
{
    public class PushNotificationSenderViewModel : InvisibleComponentViewModel
    {
        public PushNotificationSenderViewModel() { }
    }
}
