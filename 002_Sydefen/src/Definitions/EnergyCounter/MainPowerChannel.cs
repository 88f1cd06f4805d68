using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EnergyCounter
{
    /// <summary>
    /// A main power line of the energy counter: the voltages of its phases to neutral and between
    /// the phases (in V), which the channels connected to it compute their power with.
    /// </summary>
    [Serializable]
    public class MainPowerChannel : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public int Voltage_L1_N { get; set; } = 230;

        public int Voltage_L2_N { get; set; } = 230;

        public int Voltage_L3_N { get; set; } = 230;

        public int Voltage_L1_L2 { get; set; } = 400;

        public int Voltage_L2_L3 { get; set; } = 400;

        public int Voltage_L3_L1 { get; set; } = 400;

        /// <summary>
        /// Voltage to neutral of the phase (0 = L1, 1 = L2, 2 = L3).
        /// </summary>
        public int GetVoltageToNeutral(int line)
        {
            return line == 1 ? Voltage_L2_N : line == 2 ? Voltage_L3_N : Voltage_L1_N;
        }

        /// <summary>
        /// Voltage between the phase and the next one (0 = L1-L2, 1 = L2-L3, 2 = L3-L1).
        /// </summary>
        public int GetLineVoltage(int line)
        {
            return line == 1 ? Voltage_L2_L3 : line == 2 ? Voltage_L3_L1 : Voltage_L1_L2;
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MainPowerChannel other = (MainPowerChannel)isc;
            Name = other.Name;
            ID = other.ID;
            Voltage_L1_N = other.Voltage_L1_N;
            Voltage_L2_N = other.Voltage_L2_N;
            Voltage_L3_N = other.Voltage_L3_N;
            Voltage_L1_L2 = other.Voltage_L1_L2;
            Voltage_L2_L3 = other.Voltage_L2_L3;
            Voltage_L3_L1 = other.Voltage_L3_L1;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
