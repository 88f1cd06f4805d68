/*
 * Serializable form of a consumption-value storage channel, with one mapping method for each
 * direction. CreateFrom copies a ConsumptionValueStorageChannel into a new packet, and
 * CreateConsumptionValueStorageChannel builds a storage channel back from the packet, so a channel
 * can cross the wire and be restored. Two members change name on the way: AmountUnit maps to Unit
 * and AmountFactor to DefaultFactor. The Guid channel id travels as a string.
 */
using Sydefen.Definitions.ConsumptionValueStorage;
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ConsumptionValueChannel
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public Color Color { get; set; }
        
        [DataMember]
        public string Unit { get; set; }

        [DataMember]
        public string Email { get; set; }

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
        public double DefaultFactor { get; set; }

        [DataMember]
        public double CostFactor { get; set; }

        [DataMember]
        public string CostUnit { get; set; }

        [DataMember]
        public SelectedUserList SelectedUsers { get; set; }

        /// <summary>
        /// A null channel throws NullReferenceException on the first member access.
        /// ChannelID.ToString() gives the hyphenated 36-character form, which Guid.Parse reads back
        /// to the same Guid.
        /// </summary>
        public static ConsumptionValueChannel CreateFrom(ConsumptionValueStorageChannel channel)
        {
            return new ConsumptionValueChannel()
            {
                ID = channel.ChannelID.ToString(),
                Name = channel.Name,
                Color = channel.Color,
                Unit = channel.AmountUnit,
                SelectedUsers = channel.SelectedUsers,
                Email = channel.Email,
                AmountBudgetValue = channel.AmountBudgetValue,
                AmountBudgetFactor = channel.AmountBudgetFactor,
                CostsBudgetValue = channel.CostsBudgetValue,
                CostsBudgetFactor = channel.CostsBudgetFactor,
                ValueType = channel.ValueType,
                DefaultFactor = channel.AmountFactor,
                CostFactor = channel.CostFactor,
                CostUnit = channel.CostUnit,
            };
        }

        /// <summary>
        /// Guid.Parse throws ArgumentNullException when ID is null and FormatException when ID is
        /// not Guid text, so a packet whose ID was never set or was edited by hand cannot be
        /// converted. Every other member is copied under its storage name.
        /// </summary>
        public ConsumptionValueStorageChannel CreateConsumptionValueStorageChannel()
        {
            return new ConsumptionValueStorageChannel()
            {
                ChannelID = Guid.Parse(ID),
                Name = Name,
                Color = Color,
                AmountUnit = Unit,
                SelectedUsers = SelectedUsers,
                Email = Email,
                AmountBudgetValue = AmountBudgetValue,
                AmountBudgetFactor = AmountBudgetFactor,
                CostsBudgetValue = CostsBudgetValue,
                CostsBudgetFactor = CostsBudgetFactor,
                ValueType = ValueType,
                AmountFactor = DefaultFactor,
                CostFactor = CostFactor,
                CostUnit = CostUnit,
            };
        }
    }
}
