using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Upnp
{
    /// <summary>
    /// An entry of a UPnP component's channel list: a device (UUID, MAC, device type), a service
    /// (URN; a RenderingControl service has InstanceCount instances and the audio channels in
    /// Channels, separated by ';'), an action, an action argument (its index, direction "in" or
    /// "out" and UPnP data type) or a state variable. Entries point to their parent by ParentId
    /// and to their service by its hierarchical name (Service).
    /// </summary>
    [Serializable]
    public class UpnpChannel : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public int ParentId { get; set; } = -1;

        public string HierarchicalName { get; set; } = string.Empty;

        public ChannelTypes ChannelType { get; set; }

        public string Urn { get; set; } = string.Empty;

        public string Uuid { get; set; } = string.Empty;

        public string Mac { get; set; } = string.Empty;

        public string DeviceType { get; set; } = string.Empty;

        public string Service { get; set; } = string.Empty;

        public string Action { get; set; } = string.Empty;

        public string DataType { get; set; } = string.Empty;

        public string DefaultValue { get; set; }

        public int ArgumentIndex { get; set; }

        public string ArgumentDirection { get; set; } = string.Empty;

        /// <summary>
        /// An argument whose value triggers its action when it changes.
        /// </summary>
        public bool TriggerAction { get; set; }

        public byte InstanceCount { get; set; }

        public string Channels { get; set; } = string.Empty;

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            UpnpChannel other = (UpnpChannel)isc;
            ID = other.ID;
            Name = other.Name;
            ParentId = other.ParentId;
            HierarchicalName = other.HierarchicalName;
            ChannelType = other.ChannelType;
            Urn = other.Urn;
            Uuid = other.Uuid;
            Mac = other.Mac;
            DeviceType = other.DeviceType;
            Service = other.Service;
            Action = other.Action;
            DataType = other.DataType;
            DefaultValue = other.DefaultValue;
            ArgumentIndex = other.ArgumentIndex;
            ArgumentDirection = other.ArgumentDirection;
            TriggerAction = other.TriggerAction;
            InstanceCount = other.InstanceCount;
            Channels = other.Channels;
        }

        /// <summary>
        /// An argument and a state variable send their value in the type of their UPnP data type.
        /// </summary>
        public override Type GetTypeSending()
        {
            return ChannelType == ChannelTypes.ActionArgument || ChannelType == ChannelTypes.StateVariable ? HelperFunctions.GetValueType(DataType ?? string.Empty) : null;
        }

        /// <summary>
        /// An argument takes the value given to its action.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return ChannelType == ChannelTypes.ActionArgument ? new Type[] { HelperFunctions.GetValueType(DataType ?? string.Empty), typeof(object) } : null;
        }

        public object Clone()
        {
            UpnpChannel copy = new UpnpChannel();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            return copy;
        }
    }
}
