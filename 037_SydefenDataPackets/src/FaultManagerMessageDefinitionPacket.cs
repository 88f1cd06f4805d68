/*
 * Describes one fault message definition for transfer: its ID and name, and an allowed value given
 * as an interval from AllowedIntervalValueFrom to AllowedIntervalValueTo or as a boolean, together
 * with an AllowedValueType. It also holds the priority, the monitoring and trigger timing, nested
 * mail and print settings packets, and the confirmation state and users to log.
 */
using System;
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions.ConsumptionValueStorage;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class FaultManagerMessageDefinitionPacket
    {
        [DataMember]
        public Int32 ID { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public Double AllowedIntervalValueFrom { get; set; }

        [DataMember]
        public Double AllowedIntervalValueTo { get; set; }

        [DataMember]
        public Boolean AllowedValueBool { get; set; }

        [DataMember]
        public AllowedValueType AllowedValueType { get; set; }

        [DataMember]
        public String MalfunctionDetailedInfo { get; set; }

        [DataMember]
        public MalfunctionMessagePriority MessagePriority { get; set; }

        /// <summary>
        /// CyclicalMonitoring and MinimumTriggerDuration are plain integers, and the packet carries
        /// no unit or range for them.
        /// </summary>
        [DataMember]
        public Int32 CyclicalMonitoring { get; set; }

        [DataMember]
        public Int32 MinimumTriggerDuration { get; set; }

        [DataMember]
        public FaultManagerMessageMailSettingsPacket EMailSettings { get; set; }

        [DataMember]
        public FaultManagerMessagePrintSettingsPacket PrintSettings { get; set; }

        [DataMember]
        public MalfunctionMessageState MessageConfirmation { get; set; }

        [DataMember]
        public MalfunctionMessageLogUser UserToLogOnConfirmation { get; set; }

        [DataMember]
        public SelectedUserList SelectedUsers { get; set; }
    }
}
