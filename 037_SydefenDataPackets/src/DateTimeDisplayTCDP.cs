/*
 * Carries a point in time, a time-zone choice and a voice-trigger flag for the DateTime-Display
 * SoftObject. All three are serialized data members backed by private fields.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "DateTime-Display" SoftObject
    /// </summary>
    [Serializable]
    [DataContract]
    public class DateTimeDisplayTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        public DateTimeDisplayTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public DateTimeDisplayTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion


        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Starts as the local time at construction, stored as an OLE Automation date. The whole
        /// part counts days and the fraction is the time of day, so a fraction of 0.5 means noon.
        /// DataContractSerializer does not run field initializers, so a deserialized packet holds
        /// only the value that was sent.
        /// </summary>
        private double _RuntimeDateTime = DateTime.Now.ToOADate();
        private AnalogClockDef.TimeZoneAnalogClock _RuntimeTimeZone;
        private bool _VoiceTriggered;

        #endregion

        #region Properties

        [DataMember]
        public double RuntimeDateTime
        {
            get { return _RuntimeDateTime; }
            set { _RuntimeDateTime = value; }
        }

        [DataMember]
        public AnalogClockDef.TimeZoneAnalogClock RuntimeTimeZone
        {
            get { return _RuntimeTimeZone; }
            set { _RuntimeTimeZone = value; }
        }

        [DataMember]
        public bool VoiceTriggered
        {
            get { return _VoiceTriggered; }
            set { _VoiceTriggered = value; }
        }

        #endregion

        #endregion
    }
}
