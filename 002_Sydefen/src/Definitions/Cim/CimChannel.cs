using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Cim
{
    /// <summary>
    /// An entry of the CIM server's tree: its number and its parent's (-1 at the top), its CIM ID
    /// (mRID), kind, the IDs of the device control commands it offers (Capabilities) and the reading
    /// type its value is reported as. Childs and LastValue are filled while the component runs.
    /// </summary>
    [Serializable]
    public class CimChannel : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }
        public int ParentId { get; set; } = -1;
        public string CimId { get; set; } = string.Empty;
        public ChannelTypes ChannelType { get; set; } = ChannelTypes.Channel;
        public List<int> Capabilities { get; set; } = new List<int>();
        public string RedingTypeReference { get; set; } = string.Empty;

        /// <summary>
        /// The reading type (its name) the value is reported as; RedingTypeReference is its mRID.
        /// </summary>
        public string RedingType { get; set; } = string.Empty;

        /// <summary>
        /// The type of the channel's value (bool, int or float), null type for none.
        /// </summary>
        public TypeSurrogate DataType { get; set; } = TypeSurrogate.Create(null);

        /// <summary>
        /// The groups a device is a member of.
        /// </summary>
        public List<GroupTypes> GroupTypes { get; set; } = new List<GroupTypes>();

        [XmlIgnore]
        public List<CimChannel> Childs = new List<CimChannel>();

        [XmlIgnore]
        public object LastValue;

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            CimChannel c = (CimChannel)isc;
            Name = c.Name;
            ID = c.ID;
            ParentId = c.ParentId;
            CimId = c.CimId;
            ChannelType = c.ChannelType;
            Capabilities = new List<int>(c.Capabilities);
            RedingTypeReference = c.RedingTypeReference;
            RedingType = c.RedingType;
            DataType = c.DataType;
            GroupTypes = new List<GroupTypes>(c.GroupTypes);
        }

        /// <summary>A channel's value point carries any data point value.</summary>
        public override Type GetTypeSending()
        {
            return typeof(DataPointValue);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(DataPointValue) };
        }

        public object Clone()
        {
            CimChannel c = new CimChannel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
