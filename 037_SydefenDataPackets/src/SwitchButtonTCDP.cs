/*
 * Carries a switch button's state for the Switch-Button SoftObject as six serialized members.
 * These are a bool state, a separate undefined-state flag, a visible ButtonState, a disable flag,
 * a string value and a received byte.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Switch-Button" SoftObject
    /// </summary>
    [Serializable]
    [DataContract]
    public class SwitchButtonTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        public SwitchButtonTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public SwitchButtonTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion


        #region PublicMembers

        #region Parameters

        /// <summary>
        /// A plain bool has no third value, so an undefined button is marked through
        /// IsInUndefinedState instead.
        /// </summary>
        private bool _State;
        private ButtonState _ButtonVisibleState;
        private bool _IsInUndefinedState;
        private bool _Disable;
        /// <summary>
        /// Starts as an empty string rather than null on a freshly constructed packet.
        /// </summary>
        private string _Value = string.Empty;
        #endregion

        #region Properties
        [DataMember]
        public bool State
        {
            get { return _State; }
            set { _State = value; }
        }

        [DataMember]
        public ButtonState ButtonVisibleState
        {
            get { return _ButtonVisibleState; }
            set { _ButtonVisibleState = value; }
        }

        [DataMember]
        public bool IsInUndefinedState
        {
            get { return _IsInUndefinedState; }
            set { _IsInUndefinedState = value; }
        }

        [DataMember]
        public bool Disable
        {
            get { return _Disable; }
            set { _Disable = value; }
        }

        [DataMember]
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        /// <summary>
        /// A byte, so only 0 through 255 fit. Unlike the string Value, it has no backing field and
        /// starts at 0.
        /// </summary>
        [DataMember]
        public byte ValueReceived { get; set; }

        #endregion

        #endregion
    }

}
