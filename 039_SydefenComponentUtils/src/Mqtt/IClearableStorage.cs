/*
 * MQTTnet server storage that can also be cleared, reporting errors as text.
 */
using MQTTnet.Server;

namespace Sydefen.ComponentUtils.Mqtt
{
    internal interface IClearableStorage : IMqttServerStorage
    {
        bool Clear(out string error);
    }
}
