using Sydefen.Definitions.IDs;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class TouchInputValueTCDP : SydefenDataPacket
    {
        /// <summary>
        /// Defaults to 0 until a value is set.
        /// </summary>
        private double _Value;
        private Boolean _Locked;
        private TouchInputPacketAction _Action;


        /// <summary>
        /// Tells the receiver which of the fields in this packet holds the news; None is the
        /// default for a new packet.
        /// </summary>
        public enum TouchInputPacketAction
        {
            None,
            ActualValueReceived,
            LockedReceived,
            ValueReceived,

            /// <summary>
            /// The component's names: a value, the lock state, the value for a client that
            /// connects.
            /// </summary>
            Value = ValueReceived,
            Lock = LockedReceived,
            OnLoad = ActualValueReceived,

            /// <summary>
            /// The view's names: a value received, the value for a client that connects.
            /// </summary>
            SetValue = ValueReceived,
            SetValueAndToComponent = ActualValueReceived
        }

        public TouchInputValueTCDP()
        {
        }

        public TouchInputValueTCDP(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public Double Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        [DataMember]
        public Boolean Locked
        {
            get { return _Locked; }
            set { _Locked = value; }
        }

        /// <summary>
        /// The receiver should read Value or Locked according to this action, not both.
        /// </summary>
        [DataMember]
        public TouchInputPacketAction Action
        {
            get { return _Action; }
            set { _Action = value; }
        }
    }
}
