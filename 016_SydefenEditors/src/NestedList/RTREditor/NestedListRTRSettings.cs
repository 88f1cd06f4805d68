using Sydefen.Definitions.DataPoint;

namespace Sydefen.Editors.NestedList.RTREditor
{
    /// <summary>
    /// The values an RTR profile control sends for its three modes (comfort, night, standby), each
    /// for switching the mode on and off. A value left null is not sent.
    /// </summary>
    public class NestedListRTRSettings
    {
        #region Properties

        public DataPointDataEdit ComfortValueOn { get; set; }
        public DataPointDataEdit ComfortValueOff { get; set; }
        public DataPointDataEdit NightValueOn { get; set; }
        public DataPointDataEdit NightValueOff { get; set; }
        public DataPointDataEdit StandbyValueOn { get; set; }
        public DataPointDataEdit StandbyValueOff { get; set; }

        #endregion

        #region Clone and ToString

        /// <summary>
        /// A shallow copy: the copy holds the same value objects; the popup replaces a value
        /// rather than changing it.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return string.Format("{0} / {1} / {2}", ComfortValueOn, NightValueOn, StandbyValueOn);
        }

        #endregion
    }
}
