using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.MaximumMonitor
{
    /// <summary>
    /// What the maximum monitor, its editor component and the editor's view tell each other: the
    /// Command says which of the members it carries (settings, outputs, an alarm, the calculated
    /// powers, a switched output, a log line ...). The editor component keeps the last state of all
    /// in one instance (the alarm flags, NotBetrieb) for views that open later.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(bool))]
    public class MaxWaechterData
    {
        [DataMember]
        public MaxWaechterDataCommandType Command { get; set; }

        [DataMember]
        public GeraeteparameterEditorDaten settings { get; set; }

        [DataMember]
        public OutputLineList outputlist { get; set; } = new OutputLineList();

        [DataMember]
        public EventOutputList EventOutputList { get; set; }

        #region Alarms and events
        [DataMember]
        public bool Alarm { get; set; }

        [DataMember]
        public bool Trend { get; set; }

        /// <summary>
        /// A meter impulse came.
        /// </summary>
        [DataMember]
        public bool Zaehler { get; set; }

        /// <summary>
        /// A synchronisation impulse of the utility came.
        /// </summary>
        [DataMember]
        public bool EVU_Syncron { get; set; }

        [DataMember]
        public bool NotBetrieb { get; set; }

        [DataMember]
        public bool AlarmSollwertueberschreitung { get; set; }

        [DataMember]
        public bool Alarm_Arbeitimpuls { get; set; }

        [DataMember]
        public bool Alarm_Extern { get; set; }

        [DataMember]
        public bool Alarm_Leistungsimpuls { get; set; }

        [DataMember]
        public bool Alarm_Syncronimpuls { get; set; }

        [DataMember]
        public bool Alarm_Tarifbruecke { get; set; }

        [DataMember]
        public bool Alarm_Zaehlerimpuls { get; set; }
        #endregion Alarms and events

        /// <summary>
        /// The setpoint in force ("Max1" ... "Max4", as the view and the monitor name them).
        /// </summary>
        [DataMember]
        public string MAX_Source { get; set; }

        #region Powers (kW)
        [DataMember]
        public double display_mom { get; set; }

        [DataMember]
        public double display_kum { get; set; }

        [DataMember]
        public double display_trend { get; set; }

        [DataMember]
        public double display_VerfPeriode { get; set; }
        #endregion Powers (kW)

        #region A switched output
        [DataMember]
        public SharedPropertyID SPID { get; set; }

        [DataMember]
        public string SPName { get; set; }

        [DataMember]
        public object spValue { get; set; }
        #endregion A switched output

        [DataMember]
        public string LogString { get; set; }
    }
}
