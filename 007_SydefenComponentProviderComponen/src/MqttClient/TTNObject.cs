/*
 * Data-contract classes for a JSON uplink message: a TTNObject carries device identity, port,
 * frame counter, a raw payload, optional decoded fields and Metadata. Metadata in turn holds a
 * list of Gateway receptions. The DataMember names give the exact JSON keys used by the
 * System.Runtime.Serialization JSON serializer, so renaming a property alone does not change the
 * wire format.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Collections.Generic;
namespace Sydefen.ComponentProvider.Components.MqttClient
{
    /// <summary>
    /// Only members marked DataMember take part in data-contract serialization, so any new property
    /// needs the attribute to be read.
    /// </summary>
    [DataContract]
    public class TTNObject
    {
        [DataMember(Name = "app_id")]
        public string app_id { get; set; }

        [DataMember(Name = "dev_id")]
        public string dev_id { get; set; }

        [DataMember(Name = "hardware_serial")]
        public string hardware_serial { get; set; }

        [DataMember(Name = "port")]
        public int port { get; set; }

        [DataMember(Name = "counter")]
        public int counter { get; set; }

        /// <summary>
        /// Kept as the string found in the JSON, with no decoding done in this class.
        /// </summary>
        [DataMember(Name = "payload_raw")]
        public string payload_raw { get; set; }

        /// <summary>
        /// Typed as object because the decoded field structure is not fixed by this contract.
        /// </summary>
        [DataMember(Name = "payload_fields")]
        public object payload_fields { get; set; }

        [DataMember(Name = "metadata")]
        public Metadata metadata { get; set; }
    }

    /// <summary>
    /// One entry per gateway that received the message, with signal quality readings (rssi, snr)
    /// and position.
    /// </summary>
    [DataContract]
    public class Gateway
    {
        [DataMember(Name = "gtw_id")]
        public string gtw_id { get; set; }

        [DataMember(Name = "gtw_trusted")]
        public bool gtw_trusted { get; set; }

        [DataMember(Name = "timestamp")]
        public long timestamp { get; set; }

        /// <summary>
        /// Unlike Metadata.time, which is a string, this is a DateTime, so the serializer must be
        /// able to parse the incoming text into a DateTime.
        /// </summary>
        [DataMember(Name = "time")]
        public DateTime time { get; set; }

        [DataMember(Name = "channel")]
        public int channel { get; set; }

        [DataMember(Name = "rssi")]
        public double rssi { get; set; }

        [DataMember(Name = "snr")]
        public double snr { get; set; }

        [DataMember(Name = "rf_chain")]
        public int rf_chain { get; set; }

        [DataMember(Name = "latitude")]
        public double latitude { get; set; }

        [DataMember(Name = "longitude")]
        public double longitude { get; set; }
    }

    /// <summary>
    /// Transmission details shared by all receptions of one message.
    /// </summary>
    [DataContract]
    public class Metadata
    {
        [DataMember(Name = "time")]
        public string time { get; set; }

        [DataMember(Name = "frequency")]
        public double frequency { get; set; }

        [DataMember(Name = "modulation")]
        public string modulation { get; set; }

        [DataMember(Name = "data_rate")]
        public string data_rate { get; set; }

        [DataMember(Name = "airtime")]
        public int airtime { get; set; }

        [DataMember(Name = "coding_rate")]
        public string coding_rate { get; set; }

        /// <summary>
        /// May hold several gateways when more than one received the same message.
        /// </summary>
        [DataMember(Name = "gateways")]
        public List<Gateway> gateways { get; set; }
    }
}
