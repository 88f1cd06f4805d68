using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "ColorPicker" SoftObject
    /// </summary>
    [Serializable]
    [DataContract]
    public class ColorPickerTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public ColorPickerTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public ColorPickerTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers
        #region Parameters

        /// <summary>
        /// Free-form string that is not parsed or validated here. Null until set.
        /// </summary>
        private string _ColorString;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets color as a string for the recipient. Format: "x;x;x"
        /// </summary>
        [DataMember]
        public string ColorString
        {
            get { return _ColorString; }
            set { _ColorString = value; }
        }

        #endregion

        #endregion
    }
}
