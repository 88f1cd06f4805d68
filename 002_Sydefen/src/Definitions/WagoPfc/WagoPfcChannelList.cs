using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.WagoPfc
{
    /// <summary>
    /// The channels of the WAGO PFC component (first version), found by their number as text, with
    /// the controller whose register map they follow.
    /// </summary>
    [Serializable]
    public class WagoPfcChannelList : SharedPropertyCandidateDictionary<WagoPfcChannel>, ICloneable
    {
        public ControllerType ControllerType { get; set; } = ControllerType.PFC100;

        /// <summary>
        /// The first Modbus address of the flag (merker) area, as the channel list editor sets it.
        /// </summary>
        public uint MerkerOffset { get; set; }

        /// <summary>
        /// Names the channel list editor does not give a new channel (the component's other
        /// shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        #region Register counts
        // How many registers and bits of each area the controller's program gives (the channel
        // list editor sets them from the controller's variable list); the component reads that many.
        public int NumberOfPfcInputRegister { get; set; }
        public int NumberOfPfcOutputRegister { get; set; }
        public int NumberOfPfcFlagRegister { get; set; }
        public int NumberOfPhysicalInputRegister { get; set; }
        public int NumberOfPhysicalOutputRegister { get; set; }
        public int NumberOfPhysicalInputBits { get; set; }
        public int NumberOfPhysicalOutputBits { get; set; }
        #endregion Register counts

        /// <summary>
        /// A new list with copies of the channels.
        /// </summary>
        public object Clone()
        {
            WagoPfcChannelList copy = new WagoPfcChannelList();
            copy.ControllerType = ControllerType;
            copy.MerkerOffset = MerkerOffset;
            copy.NumberOfPfcInputRegister = NumberOfPfcInputRegister;
            copy.NumberOfPfcOutputRegister = NumberOfPfcOutputRegister;
            copy.NumberOfPfcFlagRegister = NumberOfPfcFlagRegister;
            copy.NumberOfPhysicalInputRegister = NumberOfPhysicalInputRegister;
            copy.NumberOfPhysicalOutputRegister = NumberOfPhysicalOutputRegister;
            copy.NumberOfPhysicalInputBits = NumberOfPhysicalInputBits;
            copy.NumberOfPhysicalOutputBits = NumberOfPhysicalOutputBits;
            foreach (WagoPfcChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (WagoPfcChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
