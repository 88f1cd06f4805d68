using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A time zone kept by its id, so it can be serialized with the project; Tzi gives the zone.
    /// </summary>
    [Serializable]
    public class TimeZoneInfoSurrogate
    {
        #region Attributes
        [NonSerialized]
        private TimeZoneInfo _Tzi;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Id of the time zone (TimeZoneInfo.Id).
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// The time zone; the local zone for the local id, else the system's zone of that id.
        /// </summary>
        [XmlIgnore]
        public TimeZoneInfo Tzi
        {
            get
            {
                if (_Tzi == null || _Tzi.Id != Id)
                {
                    _Tzi = Id == TimeZoneInfo.Local.Id ? TimeZoneInfo.Local : TimeZoneInfo.FindSystemTimeZoneById(Id);
                }
                return _Tzi;
            }
            set
            {
                _Tzi = value;
                Id = value.Id;
            }
        }
        #endregion Properties

        #region Methods
        public static TimeZoneInfoSurrogate Create(string id)
        {
            return new TimeZoneInfoSurrogate() { Id = id };
        }

        public override string ToString()
        {
            return Id;
        }
        #endregion Methods
    }
}
