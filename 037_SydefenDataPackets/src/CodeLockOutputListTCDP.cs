using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "CodeLock" view
    /// 
    /// The packet contains a list of CodeLockOutputPacket.
    ///
    /// The "CodeLock" SoftObject will send this list to the edge.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CodeLockOutputListTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public CodeLockOutputListTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public CodeLockOutputListTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Initialized for packets built in code. After deserialization it is null if the member is
        /// missing. MasterPin has no initializer and is null until set.
        /// </summary>
        private List<CodeLockOutputPacket> _Data = new List<CodeLockOutputPacket>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Master-Pin needed to confirm the code in the editor.
        /// </summary>
        [DataMember]
        public string MasterPin { get; set; }

        /// <summary>
        /// Gets or sets the content of the list
        /// </summary>
        [DataMember]
        public List<CodeLockOutputPacket> Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        #endregion

        #endregion
    }
}
