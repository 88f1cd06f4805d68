/*
 * Stores an MQTT server's retained messages in one JSON file. Saving serializes the whole list and
 * overwrites the file, loading reads it back, and Clear deletes it.
 */
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Sydefen.ComponentUtils.Mqtt
{
    public class ServerStorageJson : IMqttServerStorage, IClearableStorage
    {
        private readonly string _retainedFile = "Retained.json";
        /// <summary>
        /// The path passed here always replaces the "Retained.json" initializer; a relative path
        /// resolves against the process's current directory.
        /// </summary>
        public ServerStorageJson(string retainedFile)
        {
            _retainedFile = retainedFile;
        }

        /// <summary>
        /// Writes synchronously, so the caller waits for the disk write. The awaited completed task
        /// only makes the method async, and write errors propagate to the caller.
        /// </summary>
        public async Task SaveRetainedMessagesAsync(IList<MqttApplicationMessage> messages)
        {
            await Task.CompletedTask;
            var s = JsonConvert.SerializeObject(messages);
            File.WriteAllText(_retainedFile, s);
        }

        public async Task<IList<MqttApplicationMessage>> LoadRetainedMessagesAsync()
        {
            await Task.CompletedTask;

            if (!File.Exists(_retainedFile))
            {
                return new List<MqttApplicationMessage>();
            }
            else
            {
                try
                {
                    // A file that cannot be read or parsed yields an empty list, so the server
                    // starts without retained messages instead of failing.
                    return JsonConvert.DeserializeObject<List<MqttApplicationMessage>>(File.ReadAllText(_retainedFile));
                }
                catch
                {
                    return new List<MqttApplicationMessage>();
                }
            }
        }

        /// <summary>
        /// Returns true only when the file existed and was deleted; otherwise error holds the
        /// exception message or the missing path.
        /// </summary>
        public bool Clear(out string error)
        {
            bool retVal = false;
            error = "";
            if(File.Exists(_retainedFile))
            {
                try
                {
                    File.Delete(_retainedFile);                    
                    retVal = true;
                }
                catch(Exception ex)
                {
                    error = ex.Message;
                }
            }
            else
            {
                error = "Retain File not found: " + _retainedFile;
            }
            return retVal;
        }
    }
}
