using System;
using System.Collections.Generic;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// A channel of a BACnet server component: the object ObjectType / ObjectInstanceNumber it
    /// serves under its object name, with what its EDE line tells (description, value range,
    /// limits, settable, state texts, unit, whether a trend log stands beside it).
    /// </summary>
    [Serializable]
    public class BacNetServerChannel : GatewayChannelEntry, ICloneable
    {
        #region Properties
        public BacnetObjectTypes ObjectType { get; set; }
        public int ObjectTypeId { get; set; }
        public uint ObjectInstanceNumber { get; set; }
        public string BacNetObjectName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public float MinPresentValue { get; set; } = float.MinValue;
        public float MaxPresentValue { get; set; } = float.MaxValue;
        public float LowerLimit { get; set; } = float.MinValue;
        public float UpperLimit { get; set; } = float.MaxValue;
        public bool Setable { get; set; }
        public int TextReferenceId { get; set; } = -1;
        public int UnitCode { get; set; } = -1;
        public bool TrendSupport { get; set; }
        public int ID { get; set; }
        public bool IsSchedule { get; set; }
        public float DefaultCovIncrement { get; set; }
        public uint TrendLogSize { get; set; } = 1000;

        /// <summary>
        /// The name other drivers give this channel's value on their gateways.
        /// </summary>
        public string DriverGatewayReference { get; set; } = string.Empty;
        #endregion Properties

        #region Runtime
        [NonSerialized]
        private List<KeyValuePair<DateTime, object>> _TrendLog;
        [NonSerialized]
        private Dictionary<string, double> _LastCovValues;

        /// <summary>
        /// The date part last received for a date-time object (its time part comes separately).
        /// </summary>
        [NonSerialized, System.Xml.Serialization.XmlIgnore]
        public DataPointDateValue _LastDateValue;

        [System.Xml.Serialization.XmlIgnore]
        public bool UpperLimitExceeded { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool LowerLimitExceeded { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool TrendLogStopWhenFull { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public uint TrendLogTotalRecordCount { get; set; }

        /// <summary>
        /// The records of the channel's trend log (time stamp, value).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<KeyValuePair<DateTime, object>> TrendLog
        {
            get { return _TrendLog ?? (_TrendLog = new List<KeyValuePair<DateTime, object>>()); }
        }

        /// <summary>
        /// Whether a COV subscriber (by its address) is to get the value: the first value, and then
        /// a value that differs from the last one it got by at least the COV increment.
        /// </summary>
        public bool ValueChangedEnough(string receiver, double value, float covIncrement)
        {
            Dictionary<string, double> last = _LastCovValues ?? (_LastCovValues = new Dictionary<string, double>());
            lock (last)
            {
                double old;
                if (last.TryGetValue(receiver, out old) && Math.Abs(value - old) < covIncrement)
                    return false;
                last[receiver] = value;
                return true;
            }
        }
        #endregion Runtime

        #region ISharedPropertyCandidate
        /// <summary>
        /// The channel's key in its list: its ID (the server maps a channel's name to it).
        /// </summary>
        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            BacNetServerChannel other = (BacNetServerChannel)isc;
            Name = other.Name;
            ObjectType = other.ObjectType;
            ObjectTypeId = other.ObjectTypeId;
            ObjectInstanceNumber = other.ObjectInstanceNumber;
            BacNetObjectName = other.BacNetObjectName;
            Description = other.Description;
            MinPresentValue = other.MinPresentValue;
            MaxPresentValue = other.MaxPresentValue;
            LowerLimit = other.LowerLimit;
            UpperLimit = other.UpperLimit;
            Setable = other.Setable;
            TextReferenceId = other.TextReferenceId;
            UnitCode = other.UnitCode;
            TrendSupport = other.TrendSupport;
            ID = other.ID;
            IsSchedule = other.IsSchedule;
            DefaultCovIncrement = other.DefaultCovIncrement;
            TrendLogSize = other.TrendLogSize;
            DriverGatewayReference = other.DriverGatewayReference;
            CopyReferencesFrom(other);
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
            BacNetServerChannel c = new BacNetServerChannel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }
    }
}
