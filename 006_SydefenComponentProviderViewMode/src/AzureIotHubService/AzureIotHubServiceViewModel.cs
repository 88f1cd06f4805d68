/*
 * Azure IoT Hub service view model that has no members of its own beyond the invisible base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.AzureIotHubService
{
    public class AzureIotHubServiceViewModel : InvisibleComponentViewModel
    {
        public AzureIotHubServiceViewModel() { }
    }
}
