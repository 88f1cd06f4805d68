using System;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// A channel of a BACnet server component: the object ObjectType / ObjectInstanceNumber it
    /// serves under its object name, with what its EDE line tells (description, value range,
    /// limits, settable, state texts, unit, whether a trend log stands beside it).
    /// </summary>
    [Serializable]
    public class BacNetServerChannel : SharedPropertyCandidateEntry
    {
        #region Properties
        public BacnetObjectTypes ObjectType { get; set; }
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
        #endregion Properties

        #region ISharedPropertyCandidate
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            BacNetServerChannel other = (BacNetServerChannel)isc;
            Name = other.Name;
            ObjectType = other.ObjectType;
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
    }
}
