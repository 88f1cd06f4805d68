using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Data packet that will be send to a "Modbus-Object/OPC-UA Object-Client" SoftObject.
    /// </summary>
    [DataContract]
    public class ModbusGenericImageTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public ModbusGenericImageTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public ModbusGenericImageTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion


        #region PublicMembers

        #region Properties

        /// <summary>
        /// Path to the new image the "Image" should display
        /// </summary>
        [DataMember]
        public string ImageUrl { get; set; }

        #endregion

        #endregion
    }
}
