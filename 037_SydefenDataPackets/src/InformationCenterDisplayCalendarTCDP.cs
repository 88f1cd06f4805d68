using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet that contains the Calendardata to set
    /// </summary>
    [Serializable]
    [DataContract]
    public class InformationCenterDisplayCalendarTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public InformationCenterDisplayCalendarTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public InformationCenterDisplayCalendarTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Saves data which describes the current calendar information.
        /// </summary>
        private List<CalendarEditorPacket> _CalendarData = new List<CalendarEditorPacket>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets current Calendardata.
        /// </summary>
        [DataMember]
        public List<CalendarEditorPacket> CalendarData
        {
            // Returns the stored list itself, so callers that change it change this packet. It is
            // null after deserialization if the payload lacks it, or after null is assigned.
            get { return _CalendarData; }
            set { _CalendarData = value; }
        }

        #endregion

        #endregion
    }
}
