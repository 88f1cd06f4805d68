/*
 * Carries the position of a hand/automatic switch view as a single serialized data member, a
 * HandAutomaticSwitchState value kept in a private backing field.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.HandAutomaticSwitch;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used wih the Hand-Autmatic-Switch views.
    /// </summary>
    [Serializable]
    [DataContract]
    public class HandAutomaticSwitchTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        public HandAutomaticSwitchTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public HandAutomaticSwitchTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Holds the type's default value until SwitchState is set, whichever constructor built the
        /// packet. A receiver cannot tell an unset state from one explicitly set to that default.
        /// </summary>
        private HandAutomaticSwitchState _SwitchState;

        #endregion

        #region Properties
        [DataMember]
        public HandAutomaticSwitchState SwitchState
        {
            get { return _SwitchState; }
            set { _SwitchState = value; }
        }

        #endregion

        #endregion
    }
}
