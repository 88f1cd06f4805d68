/*
 * Keeps retained messages in memory: saving stores the server's list by reference, loading returns
 * that same list, and Clear empties it.
 */
using MQTTnet;
using MQTTnet.Server;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Sydefen.ComponentUtils.Mqtt
{
    public class ServerStorageTest : IMqttServerStorage, IClearableStorage
    {
        public IList<MqttApplicationMessage> Messages = new List<MqttApplicationMessage>();

        public Task SaveRetainedMessagesAsync(IList<MqttApplicationMessage> messages)
        {
            Messages = messages;
            return Task.CompletedTask;
        }

        public Task<IList<MqttApplicationMessage>> LoadRetainedMessagesAsync()
        {
            return Task.FromResult(Messages);
        }

        /// <summary>
        /// Empties the list in place, which also empties the list the server last passed to
        /// SaveRetainedMessagesAsync. The result stays false and error stays empty.
        /// </summary>
        public bool Clear(out string error)
        {
            bool retVal = false;
            error = "";
            Messages.Clear();
            return retVal;
        }
    }
}
