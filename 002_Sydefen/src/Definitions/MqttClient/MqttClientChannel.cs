using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.MqttCommon;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttClient
{
    /// <summary>
    /// A topic the MQTT client publishes or subscribes: how its value is coded in the payload,
    /// besides what all MQTT topics have (MqttChannelEntry).
    /// </summary>
    [Serializable]
    public class MqttClientChannel : MqttChannelEntry
    {
        #region Properties
        public CodingTypes CodingType { get; set; } = CodingTypes.STringUTF8;
        #endregion Properties

        #region Methods
        /// <summary>
        /// The topic as published and subscribed: the base topic in front (when one is given),
        /// the channel's name behind when addName is set ("base/topic/name").
        /// </summary>
        public string GetTopic(string baseTopic, bool addName)
        {
            List<string> parts = new List<string>();
            if (!string.IsNullOrEmpty(baseTopic))
            {
                parts.Add(baseTopic.TrimEnd('/'));
            }
            parts.Add(Topic);
            if (addName && !string.IsNullOrEmpty(Name))
            {
                parts.Add(Name);
            }
            return string.Join("/", parts.Where(p => !string.IsNullOrEmpty(p)));
        }
        #endregion Methods

        #region ISharedPropertyCandidate
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MqttClientChannel other = (MqttClientChannel)isc;
            CopyChannelFrom(other);
            CodingType = other.CodingType;
        }
        #endregion ISharedPropertyCandidate
    }
}
