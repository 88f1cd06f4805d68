using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// A channel of the consumption value storage: the meter it records, its units, factors and
    /// budgets. As an entry of the storage's input list it is found by its channel ID, so a
    /// renamed channel stays the same one.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ConsumptionValueStorageChannel : ISharedPropertyCandidate, ICloneable
    {
        [NonSerialized]
        private bool _InUse;

        /// <summary>
        /// ID of the channel's shared property.
        /// </summary>
        [DataMember]
        public SharedPropertyID SPID { get; set; }

        [DataMember]
        public Guid ChannelID { get; set; } = Guid.NewGuid();

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Colour of the channel in the charts, kept as ARGB so the channel loads without WPF.
        /// </summary>
        [DataMember]
        public uint ColorArgb { get; set; } = 0xFF4682B4;

        [IgnoreDataMember]
        [XmlIgnore]
        public Sydefen.Definitions.Colors.ArgbColor Color
        {
            get { return new Sydefen.Definitions.Colors.ArgbColor(ColorArgb); }
            set { ColorArgb = value.Argb; }
        }

        [DataMember]
        public string AmountUnit { get; set; }

        /// <summary>
        /// Factor from the received value to the amount.
        /// </summary>
        [DataMember]
        public double AmountFactor { get; set; }

        [DataMember]
        public string CostUnit { get; set; }

        /// <summary>
        /// Cost of one unit of the amount.
        /// </summary>
        [DataMember]
        public double CostFactor { get; set; }

        [DataMember]
        public double AmountBudgetValue { get; set; }

        [DataMember]
        public double AmountBudgetFactor { get; set; }

        [DataMember]
        public double CostsBudgetValue { get; set; }

        [DataMember]
        public double CostsBudgetFactor { get; set; }

        [DataMember]
        public string CostsBudgetUnit { get; set; }

        [DataMember]
        public ConsumptionValueType ValueType { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public SelectedUserList SelectedUsers { get; set; }
    
        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ChannelID.ToString();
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
            ConsumptionValueStorageChannel other = (ConsumptionValueStorageChannel)isc;
            ChannelID = other.ChannelID;
            Name = other.Name;
            ColorArgb = other.ColorArgb;
            AmountUnit = other.AmountUnit;
            AmountFactor = other.AmountFactor;
            CostUnit = other.CostUnit;
            CostFactor = other.CostFactor;
            AmountBudgetValue = other.AmountBudgetValue;
            AmountBudgetFactor = other.AmountBudgetFactor;
            CostsBudgetValue = other.CostsBudgetValue;
            CostsBudgetFactor = other.CostsBudgetFactor;
            CostsBudgetUnit = other.CostsBudgetUnit;
            ValueType = other.ValueType;
            Email = other.Email;
            SelectedUsers = other.SelectedUsers;
        }

        public Type GetTypeSending()
        {
            return null;
        }

        public Type[] GetTypeReceiving()
        {
            return null;
        }

        #endregion ISharedPropertyCandidate

        /// <summary>
        /// A copy with the same channel ID and shared property ID.
        /// </summary>
        public object Clone()
        {
            ConsumptionValueStorageChannel clone = new ConsumptionValueStorageChannel();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            return clone;
        }
    }
}
