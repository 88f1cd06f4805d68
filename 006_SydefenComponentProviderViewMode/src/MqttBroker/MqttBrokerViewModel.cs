/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.MqttBroker
{
    public class MqttBrokerViewModel : InvisibleComponentViewModel
    {
        public MqttBrokerViewModel() { }
    }
}
