using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// A channel of the consumption value storage: the meter it records, its units, factors and
    /// budgets.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ConsumptionValueStorageChannel
    {
        [DataMember]
        public Guid ChannelID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public System.Windows.Media.Color Color { get; set; }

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
        public ConsumptionValueType ValueType { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public SelectedUserList SelectedUsers { get; set; }
    }
}
