using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Data packet to be used with the "calendarEditor" SoftObject.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CalendarEditorTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public CalendarEditorTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public CalendarEditorTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Properties

        /// <summary>
        /// Defaults to false.
        /// </summary>
        [DataMember]
        public bool IgnoreUserManagement { get; set; }
        
        /// <summary>
        /// The inline initializer applies only to packets built in code. After deserialization Data
        /// can be null if it is missing from the payload.
        /// </summary>
        [DataMember]
        public CalendarEditorPacket Data { get; set; } = new CalendarEditorPacket();

        /// <summary>
        /// Nullable so that "not sent" (null) stays distinct from an explicit false.
        /// </summary>
        [DataMember]
        public bool? LockUsage { get; set; }

        #endregion

        #endregion
    }
}
