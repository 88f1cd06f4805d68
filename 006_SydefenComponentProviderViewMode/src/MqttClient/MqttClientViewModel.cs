/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.MqttClient
{
    public class MqttClientViewModel : InvisibleComponentViewModel
    {
        public MqttClientViewModel() { }
    }
}
