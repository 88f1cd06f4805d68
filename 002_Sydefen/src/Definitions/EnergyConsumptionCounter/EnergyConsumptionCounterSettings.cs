using System;

namespace Sydefen.Definitions.EnergyConsumptionCounter
{
    /// <summary>
    /// What an energy consumption counter measures: the kind of consumer, its rated power and
    /// whether it is dimmed.
    /// </summary>
    [Serializable]
    public class EnergyConsumptionCounterSettings
    {
        public EnergyConsumptionCounterWorkType WorkType { get; set; } = EnergyConsumptionCounterWorkType.ElectricEnergyPower;

        /// <summary>
        /// Rated power of the consumer in kW; times the hours switched on it gives kWh.
        /// </summary>
        public double EffectivePower { get; set; }

        /// <summary>
        /// true when the consumer is dimmed: its energy is scaled by the dim value (0 to 255).
        /// </summary>
        public bool Dimmable { get; set; }
    }
}
