/*
 * Carries the selected stage of a multi-state fan switch view as a single serialized data member,
 * a MultiStateFanSwitchState value kept in a private backing field.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MultiStateFanSwitch;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the Multi-State-Fan-Switch views
    /// </summary>
    [Serializable]
    [DataContract]
    public class MultiStateFanSwitchTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        public MultiStateFanSwitchTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public MultiStateFanSwitchTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Holds the type's default value until SwitchState is set, whichever constructor built the
        /// packet. A receiver cannot tell an unset state from one explicitly set to that default.
        /// </summary>
        private MultiStateFanSwitchState _SwitchState;

        #endregion

        #region Properties
        [DataMember]
        public MultiStateFanSwitchState SwitchState
        {
            get { return _SwitchState; }
            set { _SwitchState = value; }
        }

        #endregion

        #endregion
    }
}
