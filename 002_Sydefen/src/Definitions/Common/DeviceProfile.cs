using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// One node of a device profile: the description of the data a kind of device (or a web
    /// service) sends and receives. The nodes of a profile form a tree by ID / ParentId; the root
    /// has ParentId -1 and gives the profile its ProfileId, which all its nodes share. A container
    /// node groups fields, a field (no container) carries a value and becomes a shared property of
    /// every channel that uses the profile. An array node stands for NumberOfElements nodes named
    /// Name[0], Name[1], ...
    /// </summary>
    [Serializable]
    public class DeviceProfile : ISharedPropertyCandidate, ICloneable
    {
        public const int ROOT_PARENT_ID = -1;

        private bool _InUse;

        public int ID { get; set; }

        public int ParentId { get; set; } = ROOT_PARENT_ID;

        public string ProfileId { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public bool IsContainer { get; set; }

        public bool IsArray { get; set; }

        public int NumberOfElements { get; set; }

        public CommonDirection Direction { get; set; }

        /// <summary>
        /// Type of the field's value.
        /// </summary>
        public TypeSurrogate Type { get; set; } = TypeSurrogate.Create(typeof(string).FullName);

        /// <summary>
        /// Received numbers are divided by it, sent numbers multiplied.
        /// </summary>
        public double Factor { get; set; } = 1.0;

        public DataPointValue DefaultValue { get; set; }

        /// <summary>
        /// The default value is sent when the channel starts.
        /// </summary>
        public bool OutputDefaultValues { get; set; }

        /// <summary>
        /// A new value of the field sends the channel's values.
        /// </summary>
        public bool UseAsTrigger { get; set; }

        /// <summary>
        /// The container sends once all its fields have a value.
        /// </summary>
        public bool AutoTrigger { get; set; }

        /// <summary>
        /// The values are cleared after they were sent.
        /// </summary>
        public bool DiscardAfterTrigger { get; set; }

        /// <summary>
        /// LoRaWAN port of the messages of this profile, 0 for any.
        /// </summary>
        public int LoraPort { get; set; }

        public SharedPropertyID SPID { get; set; }

        /// <summary>
        /// The parent node; DeviceProfileList.SetAllChilds sets it from ParentId.
        /// </summary>
        [XmlIgnore]
        public DeviceProfile Parent { get; set; }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// The node's key in its list (the ID as text).
        /// </summary>
        public object GetIdentifier()
        {
            return ID.ToString();
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            DeviceProfile other = (DeviceProfile)isc;
            ID = other.ID;
            ParentId = other.ParentId;
            ProfileId = other.ProfileId;
            Name = other.Name;
            IsContainer = other.IsContainer;
            IsArray = other.IsArray;
            NumberOfElements = other.NumberOfElements;
            Direction = other.Direction;
            Type = other.Type;
            Factor = other.Factor;
            DefaultValue = other.DefaultValue;
            OutputDefaultValues = other.OutputDefaultValues;
            UseAsTrigger = other.UseAsTrigger;
            AutoTrigger = other.AutoTrigger;
            DiscardAfterTrigger = other.DiscardAfterTrigger;
            LoraPort = other.LoraPort;
            SPID = other.SPID;
        }

        /// <summary>
        /// A field the component receives sends its value on; containers send nothing.
        /// </summary>
        public Type GetTypeSending()
        {
            if (IsContainer || Direction == CommonDirection.Output)
            {
                return null;
            }
            return Type == null ? typeof(string) : Type.DataType;
        }

        /// <summary>
        /// A field the component sends to the device accepts values; containers accept none.
        /// </summary>
        public Type[] GetTypeReceiving()
        {
            if (IsContainer || Direction == CommonDirection.Input || Direction == CommonDirection.FromServer)
            {
                return null;
            }
            return new Type[] { Type == null ? typeof(string) : Type.DataType };
        }

        #endregion

        public object Clone()
        {
            DeviceProfile result = (DeviceProfile)MemberwiseClone();
            result.Parent = null;
            return result;
        }

        /// <summary>
        /// The node's own name parts: Name, or Name[0] ... Name[n-1] for an array.
        /// </summary>
        internal List<string> GetOwnNames()
        {
            List<string> names = new List<string>();
            if (IsArray)
            {
                for (int i = 0; i < NumberOfElements; i++)
                {
                    names.Add(string.Format("{0}[{1}]", Name, i));
                }
            }
            else
            {
                names.Add(Name);
            }
            return names;
        }
    }
}
