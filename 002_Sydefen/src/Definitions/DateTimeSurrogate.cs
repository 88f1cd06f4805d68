using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A point in time kept as ticks with its kind, so it can be serialized with the project without
    /// losing local or universal time; Value gives the time.
    /// </summary>
    [Serializable]
    public class DateTimeSurrogate
    {
        #region Properties
        public long Ticks { get; set; }

        public DateTimeKind Kind { get; set; }

        [XmlIgnore]
        public DateTime Value
        {
            get { return new DateTime(Ticks, Kind); }
            set
            {
                Ticks = value.Ticks;
                Kind = value.Kind;
            }
        }
        #endregion Properties

        #region Methods
        public static DateTimeSurrogate Create(DateTime value)
        {
            return new DateTimeSurrogate() { Value = value };
        }
        #endregion Methods
    }
}
