using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with any view that should be used as a controller.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ControllerTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public ControllerTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public ControllerTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Properties

        /// <summary>
        /// Gets or sets if the controller is active or not
        /// </summary>
        [DataMember]
        public bool? LockUsage { get; set; }

        /// <summary>
        /// Gets or sets wether the view received a value from the edge
        /// </summary>
        [DataMember]
        public bool? StateInputReceived { get; set; }

        /// <summary>
        /// Gets or sets the value of the controller
        /// </summary>
        [DataMember]
        public double? Value { get; set; }

        /// <summary>
        /// Gets or sets the lowest value the controller can set or display
        /// </summary>
        [DataMember]
        public double? Min { get; set; }

        /// <summary>
        /// Gets or sets the highest value the controller can set or display
        /// </summary>
        [DataMember]
        public double? Max { get; set; }

        /// <summary>
        /// Gets or sets the value, the edge sent to the view
        /// </summary>
        [DataMember]
        public double? StateInputValue { get; set; }

        #endregion

        #endregion
    }
}
