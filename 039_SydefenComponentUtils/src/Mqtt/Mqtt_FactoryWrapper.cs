/*
 * Hands out new MQTTnet clients from one shared factory, gives each a fresh Guid through the out
 * parameter, and records the client in a static dictionary under that Guid.
 */
using MQTTnet;
using MQTTnet.Client;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Mqtt
{
    public static class Mqtt_FactoryWrapper
    {
        private static MqttFactory _mqttFactory = new MqttFactory();
        private static Dictionary<Guid, IMqttClient> _clients = new Dictionary<Guid, IMqttClient>();

        public static IMqttClient GetClient(out Guid clientGuid)
        {
            clientGuid = Guid.NewGuid();
            var retVal = _mqttFactory.CreateMqttClient();
            _clients.Add(clientGuid, retVal);
            return retVal;
        }

    }
}
