using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Chirp
{
    /// <summary>
    /// A LoRaWAN device of the ChirpStack server: its EUI and application, the device profiles
    /// whose fields become data points, the port downlinks go to, how long a confirmed downlink
    /// waits for its acknowledgement (seconds) and how often it is sent again.
    /// </summary>
    [Serializable]
    public class ChirpDevice : SharedPropertyCandidateEntry, ICloneable
    {
        #region Attributes
        [NonSerialized]
        private Dictionary<string, ProfileFieldValues> _FieldValues;
        #endregion Attributes

        #region Properties
        public int ID { get; set; }

        /// <summary>
        /// The device's name on the server.
        /// </summary>
        public string DeviceName { get; set; } = string.Empty;

        public string DeviceEuid { get; set; } = string.Empty;

        public string ApplicationId { get; set; } = string.Empty;

        public StringList ProfileIds { get; set; } = new StringList();

        public int PortToSendTo { get; set; } = 1;

        public int SendTimeout { get; set; } = 30;

        public int Retries { get; set; } = 3;

        /// <summary>
        /// The field values kept for the next downlink, by profile ID.
        /// </summary>
        [XmlIgnore]
        private Dictionary<string, ProfileFieldValues> FieldValues
        {
            get { return _FieldValues ?? (_FieldValues = new Dictionary<string, ProfileFieldValues>()); }
        }
        #endregion Properties

        #region Field values
        private ProfileFieldValues GetFieldValues(string profileId)
        {
            lock (FieldValues)
            {
                ProfileFieldValues values;
                if (!FieldValues.TryGetValue(profileId ?? string.Empty, out values))
                {
                    values = new ProfileFieldValues();
                    FieldValues[profileId ?? string.Empty] = values;
                }
                return values;
            }
        }

        public void SetFieldValue(string profileId, string path, object value)
        {
            GetFieldValues(profileId).Set(path, value);
        }

        public void DiscardFieldValue(string profileId, string path)
        {
            GetFieldValues(profileId).Discard(path);
        }

        public bool AllFieldValuesSet(string profileId, List<string> paths)
        {
            return GetFieldValues(profileId).AllSet(paths);
        }

        /// <summary>
        /// The kept values of the profile's fields as one JSON object.
        /// </summary>
        public string GetFieldValueJsonString(string profileId)
        {
            return GetFieldValues(profileId).ToJson();
        }
        #endregion Field values

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ChirpDevice other = (ChirpDevice)isc;
            ID = other.ID;
            Name = other.Name;
            DeviceName = other.DeviceName;
            DeviceEuid = other.DeviceEuid;
            ApplicationId = other.ApplicationId;
            ProfileIds = new StringList();
            ProfileIds.AddRange(other.ProfileIds);
            PortToSendTo = other.PortToSendTo;
            SendTimeout = other.SendTimeout;
            Retries = other.Retries;
        }

        /// <summary>
        /// A device has data points of its own (uplink data, radio information), not one of its name.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[0];
        }

        public object Clone()
        {
            ChirpDevice clone = (ChirpDevice)MemberwiseClone();
            clone._FieldValues = null;
            clone.ProfileIds = new StringList();
            clone.ProfileIds.AddRange(ProfileIds);
            return clone;
        }
        #endregion ISharedPropertyCandidate
    }
}
