using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// A channel of a BACnet client component: the object ObjectType / ObjectInstance of the
    /// device DeviceID, with its object name and the key it is listed under; how it is read
    /// (update type, polling interval, priority of writes), its scaling and limits, its unit and
    /// state texts, and what the component keeps of it while running (last values, subscription,
    /// schedule details). It is listed under its ID.
    /// </summary>
    [Serializable]
    public class BacNetClientChannel : GatewayChannelEntry, ICloneable
    {
        #region Properties
        public int ID { get; set; }
        public bool Use { get; set; } = true;
        public uint DeviceID { get; set; }
        public BacnetObjectTypes ObjectType { get; set; }
        public int ObjectTypeId { get; set; }
        public uint ObjectInstance { get; set; }
        public string BacNetObjectName { get; set; } = string.Empty;
        public string BacNetDescription { get; set; } = string.Empty;
        public string KeyName { get; set; } = string.Empty;
        public int UnitCode { get; set; } = -1;
        public int TextReferenceId { get; set; } = -1;
        public double Factor { get; set; } = 1.0;
        public bool UseAsStatusIndicator { get; set; }
        public bool Setable { get; set; }
        public float MinPresentValue { get; set; } = float.MinValue;
        public float MaxPresentValue { get; set; } = float.MaxValue;
        public float LowerLimit { get; set; } = float.MinValue;
        public float UpperLimit { get; set; } = float.MaxValue;
        public ValueUpdateTypes ValueReadUpdateType { get; set; } = ValueUpdateTypes.undefined;
        public ushort PollingIntervalSeconds { get; set; } = 10;
        public int Priority { get; set; } = -1;
        public uint ScheduleType { get; set; }
        public DateTime ScheduleEffectivePeriodStart { get; set; } = DateTime.MinValue;
        public DateTime ScheduleEffectivePeriodEnd { get; set; } = DateTime.MaxValue;
        #endregion Properties

        #region Run-time state
        [XmlIgnore]
        public object LastValue { get; set; }
        [XmlIgnore]
        public bool LimitExceeded { get; set; }
        [XmlIgnore]
        public uint SubscriptionId { get; set; }
        [XmlIgnore]
        public int LastPollingTimestamp { get; set; }
        [XmlIgnore]
        public DataPointDateValue _LastDateValue { get; set; }
        [XmlIgnore]
        public DateTime _LastDateTimeValue { get; set; }
        [XmlIgnore]
        public Dictionary<object, Guid> Scheduling_ValuesOutputGuids { get; set; } = new Dictionary<object, Guid>();
        /// <summary>
        /// Held as object, so that the class loads where WPF's Color is missing (Mono); only a
        /// schedule channel touches it.
        /// </summary>
        [NonSerialized]
        private object _SchedulingColors;

        [XmlIgnore]
        public Dictionary<object, System.Windows.Media.Color> Scheduling_ValuesOutputColors
        {
            get { return (Dictionary<object, System.Windows.Media.Color>)(_SchedulingColors ?? (_SchedulingColors = new Dictionary<object, System.Windows.Media.Color>())); }
            set { _SchedulingColors = value; }
        }
        #endregion Run-time state

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            BacNetClientChannel other = (BacNetClientChannel)isc;
            Name = other.Name;
            ID = other.ID;
            Use = other.Use;
            DeviceID = other.DeviceID;
            ObjectType = other.ObjectType;
            ObjectTypeId = other.ObjectTypeId;
            ObjectInstance = other.ObjectInstance;
            BacNetObjectName = other.BacNetObjectName;
            BacNetDescription = other.BacNetDescription;
            KeyName = other.KeyName;
            UnitCode = other.UnitCode;
            TextReferenceId = other.TextReferenceId;
            Factor = other.Factor;
            UseAsStatusIndicator = other.UseAsStatusIndicator;
            Setable = other.Setable;
            MinPresentValue = other.MinPresentValue;
            MaxPresentValue = other.MaxPresentValue;
            LowerLimit = other.LowerLimit;
            UpperLimit = other.UpperLimit;
            ValueReadUpdateType = other.ValueReadUpdateType;
            PollingIntervalSeconds = other.PollingIntervalSeconds;
            Priority = other.Priority;
            ScheduleType = other.ScheduleType;
            ScheduleEffectivePeriodStart = other.ScheduleEffectivePeriodStart;
            ScheduleEffectivePeriodEnd = other.ScheduleEffectivePeriodEnd;
            CytezaReference = other.CytezaReference;
            ModbusReference = other.ModbusReference;
            BacnetReference = other.BacnetReference;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new[] { typeof(object) };
        }
        #endregion ISharedPropertyCandidate

        /// <summary>
        /// A copy of the channel's settings with its shared property's ID (not its values).
        /// </summary>
        public object Clone()
        {
            BacNetClientChannel c = new BacNetClientChannel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }
    }
}
