using System;

namespace Sydefen.Definitions.EnergyConsumptionCounter
{
    /// <summary>
    /// The running values of an energy consumption counter: its counters, the last states it
    /// received and the start of the running measurement.
    /// </summary>
    [Serializable]
    public class EnergyConsumptionCounterRuntimeValues
    {
        public EnergyConsumptionCounterSwitchState LastSwitchState { get; set; } = EnergyConsumptionCounterSwitchState.Unknown;

        /// <summary>
        /// Last dim (or valve) value, 0 to 255.
        /// </summary>
        public byte LastDimVal { get; set; }

        public DateTime StartTimeStamp { get; set; } = DateTime.Now;

        public double FlowTemperature { get; set; }

        public double DirectGivenValueSum { get; set; }

        public double EnergySum { get; set; }

        public uint CounterAllEvents { get; set; }

        public uint CounterStateChangeEvents { get; set; }

        public uint CounterNewMessurementStartEvents { get; set; }
    }
}
