using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Sydefen.Definitions.Filter;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// A curve of the plotter: the shared property it records and how it is drawn. Channels of one
    /// group (GroupID) are also summed into a curve of the group. At run time the channel holds the
    /// last value received (through its digital filter) and the value last recorded.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PlotterChannel : ISharedPropertyCandidate
    {
        [NonSerialized]
        private bool _InUse;

        [NonSerialized]
        private DigitalFilter _Filter;

        [NonSerialized]
        private double? _NewValue;

        /// <summary>
        /// Number of the entry in its list (the list's key, as text).
        /// </summary>
        [DataMember]
        public int ID { get; set; }

        /// <summary>
        /// The shared property whose values the curve shows.
        /// </summary>
        [DataMember]
        public SharedPropertyID SPID { get; set; }

        [DataMember]
        public Guid ChannelID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Factor { get; set; }

        [DataMember]
        public string Unit { get; set; }

        /// <summary>
        /// Seconds between two recorded values; 0 records each received value.
        /// </summary>
        [DataMember]
        public int CyclicMonitoring { get; set; }

        [DataMember]
        public bool ShowLabel { get; set; }

        [DataMember]
        public bool ShowCrosshairCursor { get; set; }

        [DataMember]
        public bool ChannelVisible { get; set; }

        [DataMember]
        public PlotterChannelType ChannelType { get; set; }

        [DataMember]
        public FilterType DigitalFilterType { get; set; }

        [DataMember]
        public bool ShowMinMaxAverage { get; set; }

        /// <summary>
        /// Smallest change against the last recorded value that is recorded.
        /// </summary>
        [DataMember]
        public double MinDiffFactor { get; set; }

        [DataMember]
        public System.Windows.Media.Color ChannelColor { get; set; }

        /// <summary>
        /// The group whose sum the channel adds to (Guid.Empty: none), its name and colour.
        /// </summary>
        [DataMember]
        public Guid GroupID { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public System.Windows.Media.Color GroupColor { get; set; }

        #region Run time
        /// <summary>
        /// The last value received, after the channel's digital filter (SetFilter).
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public double? NewValue
        {
            get { return _NewValue; }
            set { _NewValue = value.HasValue && _Filter != null ? _Filter.Next(value.Value) : value; }
        }

        /// <summary>
        /// The value last recorded.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public double? dValueToPlott { get; set; }

        /// <summary>
        /// A value was received since the last recording.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public bool bNewValueRecieved { get; set; }

        /// <summary>
        /// Starts the digital filter of DigitalFilterType anew (no filter for None).
        /// </summary>
        public void SetFilter()
        {
            _Filter = DigitalFilterType == FilterType.None ? null : new DigitalFilter(DigitalFilterType);
        }
        #endregion Run time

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
            PlotterChannel other = (PlotterChannel)isc;
            ID = other.ID;
            ChannelID = other.ChannelID;
            Name = other.Name;
            Factor = other.Factor;
            Unit = other.Unit;
            CyclicMonitoring = other.CyclicMonitoring;
            ShowLabel = other.ShowLabel;
            ShowCrosshairCursor = other.ShowCrosshairCursor;
            ChannelVisible = other.ChannelVisible;
            ChannelType = other.ChannelType;
            DigitalFilterType = other.DigitalFilterType;
            ShowMinMaxAverage = other.ShowMinMaxAverage;
            MinDiffFactor = other.MinDiffFactor;
            ChannelColor = other.ChannelColor;
            GroupID = other.GroupID;
            GroupName = other.GroupName;
            GroupColor = other.GroupColor;
        }

        /// <summary>
        /// A curve only receives: numbers, on/off states (digital curves) and data point values.
        /// </summary>
        public Type GetTypeSending()
        {
            return null;
        }

        public Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(double), typeof(bool), typeof(DataPoint.DataPointValue) };
        }
        #endregion ISharedPropertyCandidate
    }
}
