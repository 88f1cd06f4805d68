using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "CodeLock" view
    /// 
    /// Just a simple data packet containing the Pin entered
    /// </summary>
    [Serializable]
    [DataContract]
    public class CodeLockPINTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public CodeLockPINTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public CodeLockPINTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Starts empty for packets built in code. After deserialization it is null if Pin is
        /// absent, so compare with that in mind. The value is held and serialized as plain text.
        /// </summary>
        private string _Pin = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the pin entered by the user
        /// </summary>
        [DataMember]
        public string Pin
        {
            get { return _Pin; }
            set { _Pin = value; }
        }

        #endregion

        #endregion
    }
}
