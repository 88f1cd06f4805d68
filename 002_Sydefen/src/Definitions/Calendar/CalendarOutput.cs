using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// An output of a calendar: the appointments assigned to it send their start and end values
    /// through it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CalendarOutput : ISharedPropertyCandidate
    {
        private bool _InUse;

        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Colour of its appointments in the calendar.
        /// </summary>
        [DataMember]
        public System.Windows.Media.Color OutputColor { get; set; }

        /// <summary>
        /// Users who see its appointments.
        /// </summary>
        [DataMember]
        public SelectedUserList SelectedUsers { get; set; }

        [DataMember]
        public bool AppointmentVisible { get; set; }

        /// <summary>
        /// Shared property of the output (sends the start and end values).
        /// </summary>
        [DataMember]
        public SharedPropertyID SPID { get; set; }

        /// <summary>
        /// Values the output sends when one of its appointments starts and ends.
        /// </summary>
        [DataMember]
        public DataPointValue StartValue { get; set; }

        [DataMember]
        public DataPointValue EndValue { get; set; }

        /// <summary>
        /// Whether the output sends its values at all (the editor's "send" column).
        /// </summary>
        [DataMember]
        public bool SendState { get; set; } = true;

        /// <summary>
        /// Offsets of the output's appointment starts and ends in days (the editor's comment on
        /// its column), and the values its offset shared property sends at the shifted times.
        /// </summary>
        [DataMember]
        public int AppointmentStartOffset { get; set; }

        [DataMember]
        public DataPointDataEdit AppointmentStartOffsetValue { get; set; }

        [DataMember]
        public int AppointmentEndOffset { get; set; }

        [DataMember]
        public DataPointDataEdit AppointmentEndOffsetValue { get; set; }

        /// <summary>
        /// Runtime states switched through the output's shared properties: a locked or disabled
        /// output sends nothing.
        /// </summary>
        [DataMember]
        public bool Locked { get; set; }

        [DataMember]
        public bool Disabled { get; set; }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID;
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            CalendarOutput other = (CalendarOutput)isc;
            Name = other.Name;
            OutputColor = other.OutputColor;
            SelectedUsers = other.SelectedUsers;
            AppointmentVisible = other.AppointmentVisible;
            StartValue = other.StartValue;
            EndValue = other.EndValue;
            SendState = other.SendState;
            AppointmentStartOffset = other.AppointmentStartOffset;
            AppointmentStartOffsetValue = other.AppointmentStartOffsetValue;
            AppointmentEndOffset = other.AppointmentEndOffset;
            AppointmentEndOffsetValue = other.AppointmentEndOffsetValue;
        }

        /// <summary>
        /// The output sends the values of its appointments' starts and ends.
        /// </summary>
        public Type GetTypeSending()
        {
            return typeof(DataPointValue);
        }

        public Type[] GetTypeReceiving()
        {
            return null;
        }

        #endregion
    }
}
