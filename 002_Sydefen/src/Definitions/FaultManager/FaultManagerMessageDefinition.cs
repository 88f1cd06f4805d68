using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.ConsumptionValueStorage;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// A fault message the fault manager raises: the values of its input that count as a fault, its
    /// priority and how it is confirmed, mailed and printed.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerMessageDefinition
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Lower end of the allowed values when AllowedValueType is an interval.
        /// </summary>
        [DataMember]
        public double AllowedIntervalValueFrom { get; set; }

        /// <summary>
        /// Upper end of the allowed values when AllowedValueType is an interval.
        /// </summary>
        [DataMember]
        public double AllowedIntervalValueTo { get; set; }

        /// <summary>
        /// The allowed value when AllowedValueType is a boolean.
        /// </summary>
        [DataMember]
        public bool AllowedValueBool { get; set; }

        [DataMember]
        public AllowedValueType AllowedValueType { get; set; }

        [DataMember]
        public string MalfunctionDetailedInfo { get; set; }

        [DataMember]
        public MalfunctionMessagePriority MessagePriority { get; set; }

        /// <summary>
        /// Seconds between two checks of the input; 0 checks each received value only.
        /// </summary>
        [DataMember]
        public int CyclicalMonitoring { get; set; }

        /// <summary>
        /// Seconds a value must stay outside the allowed values before the fault is raised.
        /// </summary>
        [DataMember]
        public int MinimumTriggerDuration { get; set; }

        /// <summary>
        /// Which states of the message must be confirmed.
        /// </summary>
        [DataMember]
        public MalfunctionMessageState MessageConfirmation { get; set; }

        [DataMember]
        public MalfunctionMessageLogUser UserToLogOnConfirmation { get; set; }

        /// <summary>
        /// Users who see the message.
        /// </summary>
        [DataMember]
        public SelectedUserList SelectedUsers { get; set; }

        /// <summary>
        /// null when the message is not mailed.
        /// </summary>
        [DataMember]
        public FaultManagerMessageMailSettings EMailSettings { get; set; }

        /// <summary>
        /// null when the message is not printed.
        /// </summary>
        [DataMember]
        public FaultManagerMessagePrintSettings PrintSettings { get; set; }
    }
}
