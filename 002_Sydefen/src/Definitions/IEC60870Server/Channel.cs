using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.IEC60870Server
{
    /// <summary>
    /// An information object of the outstation. Monitor types (M_) carry a value of the system to
    /// the master: it arrives on the channel's shared property and waits in LastValue for an
    /// interrogation, a read, a periodic or a spontaneous send. Command and parameter types (C_,
    /// P_) carry the master's value to the system; the channel keeps the activation it answers
    /// until its termination is sent.
    /// </summary>
    [Serializable]
    public class Channel : SharedPropertyCandidateEntry, ICloneable
    {
        #region Attributes
        [NonSerialized]
        private object _LastValue;
        [NonSerialized]
        private object _BufferedValue;
        [NonSerialized]
        private object _LastSentValue;
        #endregion Attributes

        #region Properties
        /// <summary>Number of the channel; its key in the channel list is the number as text.</summary>
        public int ID { get; set; }
        /// <summary>Information object address (up to 3 bytes).</summary>
        public uint IOA { get; set; }
        public TypeID TypeId { get; set; } = TypeID.M_ME_NC_1;
        /// <summary>Channels of one type with the same sequence id (0 or more) are sent in one ASDU with consecutive addresses; -1 sends the channel on its own.</summary>
        public int SequenceId { get; set; } = -1;
        /// <summary>Interrogation group 1..16; 0 answers the station interrogation only.</summary>
        public int InterrogationGroup { get; set; }
        /// <summary>Counter group 1..4.</summary>
        public int CounterGroup { get; set; }
        public bool HighPriority { get; set; }
        public bool SpontaneousSend { get; set; } = true;
        public bool PeriodicSend { get; set; }
        /// <summary>Seconds between two periodic sends.</summary>
        public uint Periodicity { get; set; } = 60;
        /// <summary>The master's values are multiplied by it, the system's values divided by it.</summary>
        public double Factor { get; set; } = 1;
        /// <summary>Smallest change in percent of the last sent value that is sent spontaneously; 0 or less: off.</summary>
        public double MinDiffRelative { get; set; }
        /// <summary>Smallest absolute change that is sent spontaneously; 0 or less: off.</summary>
        public double MinDiffAbsolute { get; set; }
        /// <summary>The activation termination is sent as soon as the command is executed; otherwise the system sends it on the Termination point.</summary>
        public bool AutoTermination { get; set; } = true;
        /// <summary>Seconds of a short pulse (qualifier 1) of a command.</summary>
        public int ShortPulseDuration { get; set; } = 1;
        /// <summary>Seconds of a long pulse (qualifier 2) of a command.</summary>
        public int LongPulseDuration { get; set; } = 5;
        #endregion Properties

        #region Runtime state
        /// <summary>The value for the master, with the time it arrived in TimeStamp.</summary>
        [XmlIgnore]
        public object LastValue
        {
            get { return _LastValue; }
            set { _LastValue = value; TimeStamp = DateTime.Now; }
        }
        [XmlIgnore]
        public DateTime TimeStamp { get; set; }
        /// <summary>A counter value that arrived while the counters were frozen.</summary>
        [XmlIgnore]
        public object BufferedValue
        {
            get { return _BufferedValue; }
            set { _BufferedValue = value; BufferedTimeStamp = DateTime.Now; }
        }
        [XmlIgnore]
        public DateTime BufferedTimeStamp { get; set; }
        /// <summary>Time of the last send (periodic sends count from it).</summary>
        [XmlIgnore]
        [NonSerialized]
        public DateTime _LastSend;
        [XmlIgnore]
        public bool Quality_Overflow { get; set; }
        [XmlIgnore]
        public bool Quality_Blocked { get; set; }
        [XmlIgnore]
        public bool Quality_Substituded { get; set; }
        [XmlIgnore]
        public bool Quality_NonTopical { get; set; }
        [XmlIgnore]
        public bool Quality_Invalid { get; set; }
        /// <summary>Sequence number of the counter readings (0..31), kept over restarts by the component.</summary>
        [XmlIgnore]
        public ushort SequenceNummer { get; set; }

        /// <summary>When a delayed (time tagged) command is executed; DateTime.MinValue: none.</summary>
        [XmlIgnore]
        public DateTime ExecutionTimeStamp { get; set; } = DateTime.MinValue;
        /// <summary>When the pulse of a command ends; DateTime.MinValue: none.</summary>
        [XmlIgnore]
        public DateTime PulseEndTimestamp { get; set; } = DateTime.MinValue;
        /// <summary>The master connection, ASDU and information object of the last activation (lib60870 objects).</summary>
        [XmlIgnore]
        [field: NonSerialized]
        public object Connection { get; set; }
        [XmlIgnore]
        [field: NonSerialized]
        public object Asdu { get; set; }
        [XmlIgnore]
        [field: NonSerialized]
        public object InformationObject { get; set; }
        /// <summary>The ASDU and information object of the activation before the last one.</summary>
        [XmlIgnore]
        [field: NonSerialized]
        public object PreviousAsdu { get; set; }
        [XmlIgnore]
        [field: NonSerialized]
        public object PreviousInformationObject { get; set; }
        [XmlIgnore]
        public bool AwaitsTermination { get; set; }
        [XmlIgnore]
        public bool TerminationReceived { get; set; }
        /// <summary>The result the system sent on the Termination point (true: positive).</summary>
        [XmlIgnore]
        public bool TerminationResult { get; set; }
        #endregion Runtime state

        #region Methods
        /// <summary>
        /// Keeps the master's activation, so the confirmation, a delayed execution, the pulse end
        /// and the termination answer it on the same connection.
        /// </summary>
        public void ActivationReceived(object connection, object asdu, object informationObject)
        {
            PreviousAsdu = Asdu;
            PreviousInformationObject = InformationObject;
            Connection = connection;
            Asdu = asdu;
            InformationObject = informationObject;
            TerminationReceived = false;
        }

        /// <summary>Integrated totals (counter readings).</summary>
        public bool IsCounterObject()
        {
            return TypeId == TypeID.M_IT_NA_1 || TypeId == TypeID.M_IT_TA_1 || TypeId == TypeID.M_IT_TB_1;
        }

        /// <summary>Step position information.</summary>
        public bool IsStepPositionObject()
        {
            return TypeId == TypeID.M_ST_NA_1 || TypeId == TypeID.M_ST_TA_1 || TypeId == TypeID.M_ST_TB_1;
        }

        /// <summary>Measured values (normalized, scaled, short floating point).</summary>
        public bool IsMeassuredObject()
        {
            switch (TypeId)
            {
                case TypeID.M_ME_NA_1: case TypeID.M_ME_TA_1: case TypeID.M_ME_TD_1: case TypeID.M_ME_ND_1:
                case TypeID.M_ME_NB_1: case TypeID.M_ME_TB_1: case TypeID.M_ME_TE_1:
                case TypeID.M_ME_NC_1: case TypeID.M_ME_TC_1: case TypeID.M_ME_TF_1:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The values the channel receives carry their own quality; otherwise the component gives
        /// the channel separate quality inputs.
        /// </summary>
        public bool SupportsQuality()
        {
            Type[] types = GetTypeReceiving();
            return types != null && Array.Exists(types, t => typeof(Sydefen.Definitions.DataPoint.DataPointValue).IsAssignableFrom(t));
        }

        /// <summary>
        /// Whether LastValue differs enough from the last value sent spontaneously to be sent
        /// (without active limits every value is sent); a value that is sent becomes the new
        /// reference.
        /// </summary>
        public bool MinDiffExceeded()
        {
            bool exceeded = true;
            double newValue, oldValue;
            if (TryGetDouble(_LastValue, out newValue) && TryGetDouble(_LastSentValue, out oldValue)
                && (MinDiffAbsolute > 0 || MinDiffRelative > 0))
            {
                double diff = Math.Abs(newValue - oldValue);
                exceeded = (MinDiffAbsolute > 0 && diff >= MinDiffAbsolute)
                    || (MinDiffRelative > 0 && (oldValue == 0 ? diff > 0 : diff * 100.0 / Math.Abs(oldValue) >= MinDiffRelative));
            }
            if (exceeded)
                _LastSentValue = _LastValue;
            return exceeded;
        }

        /// <summary>What the slave wrapper encodes for this channel.</summary>
        public InformationObjectInfo GetIoInfo()
        {
            byte quality = 0;
            if (Quality_Overflow) quality |= 0x01;
            if (Quality_Blocked) quality |= 0x10;
            if (Quality_Substituded) quality |= 0x20;
            if (Quality_NonTopical) quality |= 0x40;
            if (Quality_Invalid) quality |= 0x80;
            return new InformationObjectInfo()
            {
                Channel = this,
                ioa = (int)IOA,
                typeId = TypeId,
                value = LastValue,
                timeStamp = TimeStamp == default(DateTime) ? DateTime.Now : TimeStamp,
                qualityValue = quality
            };
        }

        private static bool TryGetDouble(object value, out double d)
        {
            d = 0;
            if (value == null || value is string || value is bool)
                return false;
            try { d = Convert.ToDouble(value); return true; }
            catch { return false; }
        }
        #endregion Methods

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel c = (Channel)isc;
            Name = c.Name;
            ID = c.ID;
            IOA = c.IOA;
            TypeId = c.TypeId;
            SequenceId = c.SequenceId;
            InterrogationGroup = c.InterrogationGroup;
            CounterGroup = c.CounterGroup;
            HighPriority = c.HighPriority;
            SpontaneousSend = c.SpontaneousSend;
            PeriodicSend = c.PeriodicSend;
            Periodicity = c.Periodicity;
            Factor = c.Factor;
            MinDiffRelative = c.MinDiffRelative;
            MinDiffAbsolute = c.MinDiffAbsolute;
            AutoTermination = c.AutoTermination;
            ShortPulseDuration = c.ShortPulseDuration;
            LongPulseDuration = c.LongPulseDuration;
        }

        /// <summary>
        /// Commands and parameters send the master's value to the system: a state (bool) for
        /// single commands, the state 0..3 for double and step commands, the setpoint or
        /// parameter times the factor, the 32 bits of a bitstring command.
        /// </summary>
        public override Type GetTypeSending()
        {
            switch (TypeId)
            {
                case TypeID.C_SC_NA_1: case TypeID.C_SC_TA_1:
                    return typeof(bool);
                case TypeID.C_DC_NA_1: case TypeID.C_DC_TA_1:
                case TypeID.C_RC_NA_1: case TypeID.C_RC_TA_1:
                    return typeof(int);
                case TypeID.C_SE_NA_1: case TypeID.C_SE_NB_1: case TypeID.C_SE_NC_1:
                case TypeID.C_SE_TA_1: case TypeID.C_SE_TB_1: case TypeID.C_SE_TC_1:
                case TypeID.P_ME_NA_1: case TypeID.P_ME_NB_1: case TypeID.P_ME_NC_1:
                    return typeof(double);
                case TypeID.C_BO_NA_1: case TypeID.C_BO_TA_1:
                    return typeof(uint);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Monitor types take the system's value for the master, in the form the slave wrapper
        /// encodes it; the other types receive nothing.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            switch (TypeId)
            {
                case TypeID.M_SP_NA_1: case TypeID.M_SP_TA_1: case TypeID.M_SP_TB_1:
                    return new Type[] { typeof(bool) };
                case TypeID.M_DP_NA_1: case TypeID.M_DP_TA_1: case TypeID.M_DP_TB_1:
                    return new Type[] { typeof(ushort) };
                case TypeID.M_ST_NA_1: case TypeID.M_ST_TA_1: case TypeID.M_ST_TB_1:
                case TypeID.M_ME_NB_1: case TypeID.M_ME_TB_1: case TypeID.M_ME_TE_1:
                case TypeID.M_IT_NA_1: case TypeID.M_IT_TA_1: case TypeID.M_IT_TB_1:
                    return new Type[] { typeof(int), typeof(double) };
                case TypeID.M_BO_NA_1: case TypeID.M_BO_TA_1: case TypeID.M_BO_TB_1:
                    return new Type[] { typeof(uint), typeof(int) };
                case TypeID.M_ME_NA_1: case TypeID.M_ME_TA_1: case TypeID.M_ME_TD_1: case TypeID.M_ME_ND_1:
                case TypeID.M_ME_NC_1: case TypeID.M_ME_TC_1: case TypeID.M_ME_TF_1:
                    return new Type[] { typeof(double), typeof(int) };
                default:
                    return null;
            }
        }
        #endregion ISharedPropertyCandidate

        public object Clone()
        {
            Channel c = new Channel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
