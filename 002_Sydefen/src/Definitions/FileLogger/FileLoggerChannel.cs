using System;
using System.Xml.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FileLogger
{
    /// <summary>
    /// A channel of the file logger: an input whose values are written to the log file, under
    /// its name, scaled by Factor and formatted by FormatString (unformatted when empty).
    /// </summary>
    [Serializable]
    public class FileLoggerChannel : ISharedPropertyCandidate
    {
        private bool _InUse;

        [NonSerialized]
        private object _Value;

        /// <summary>
        /// Number of the channel; its key in the list is the number as text.
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Position of the channel's column (line mode) or line (list mode).
        /// </summary>
        public int SortOrder { get; set; }

        public double Factor { get; set; } = 1.0;

        public string FormatString { get; set; } = string.Empty;

        public SharedPropertyID SPID { get; set; }

        /// <summary>
        /// The last value received, as it is written.
        /// </summary>
        [XmlIgnore]
        public object Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                ValueChanged = true;
            }
        }

        /// <summary>
        /// Set when a value arrives, cleared when it has been written (list mode writes only the
        /// changed channels).
        /// </summary>
        [XmlIgnore]
        public bool ValueChanged { get; set; }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID.ToString();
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
            FileLoggerChannel other = (FileLoggerChannel)isc;
            ID = other.ID;
            Name = other.Name;
            SortOrder = other.SortOrder;
            Factor = other.Factor;
            FormatString = other.FormatString;
        }

        /// <summary>
        /// The channel only receives.
        /// </summary>
        public Type GetTypeSending()
        {
            return null;
        }

        public Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(DataPointValue), typeof(bool), typeof(int), typeof(double), typeof(string), typeof(DateTime) };
        }

        #endregion
    }
}
