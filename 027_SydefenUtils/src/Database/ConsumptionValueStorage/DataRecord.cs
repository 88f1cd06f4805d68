/*
 * Plain data holder for one consumption reading: channel display name and id, time, value, type,
 * user, amount and cost factors, and budget settings, in the form InsertConsumptionValueData
 * takes.
 */
using Sydefen.Definitions.ConsumptionValueStorage;
using System;

namespace Sydefen.Utils.Database.ConsumptionValueStorage
{
    public class DataRecord
    {
        public String ChannelName { get; set; }
        public String ChannelID { get; set; }
        public DateTime Timestamp { get; set; }
        public double Value { get; set; }
        public ConsumptionValueType ValueType { get; set; }
        public String UserName { get; set; }
        public double AmountFactor { get; set; }
        public double CostFactor { get; set; }
        public double AmountBudgetValue { get; set; }
        public double AmountBudgetFactor { get; set; }
        public double CostsBudgetValue { get; set; }
        public double CostsBudgetFactor { get; set; }
        public bool SaveTrigger { get; set; }

        public double DiffInMinutes { get; set; }
    }
}
