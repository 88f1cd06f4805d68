using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AzureIotHubService
{
    /// <summary>
    /// A command the component sends to devices of the types it fits: the message text
    /// ("&lt;VALUE&gt;" is replaced by the value received) and the type of that value (none: any
    /// value only triggers the command).
    /// </summary>
    [Serializable]
    public class CommandChannel : SharedPropertyCandidateEntry, ICloneable
    {
        #region Properties
        public int ID { get; set; }

        public string Command { get; set; } = string.Empty;

        public TypeSurrogate DataType { get; set; } = TypeSurrogate.Create(null);

        /// <summary>
        /// The IDs of the device types the command is for.
        /// </summary>
        public List<int> CompatibleDeviceTypeIds { get; set; } = new List<int>();
        #endregion Properties

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            CommandChannel other = (CommandChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Command = other.Command;
            DataType = other.DataType;
            CompatibleDeviceTypeIds = new List<int>(other.CompatibleDeviceTypeIds);
        }

        /// <summary>
        /// A command only receives.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            Type type = DataType == null ? null : DataType.DataType;
            return new Type[] { type ?? typeof(object) };
        }

        public object Clone()
        {
            CommandChannel clone = (CommandChannel)MemberwiseClone();
            clone.CompatibleDeviceTypeIds = new List<int>(CompatibleDeviceTypeIds);
            return clone;
        }
        #endregion ISharedPropertyCandidate
    }
}
