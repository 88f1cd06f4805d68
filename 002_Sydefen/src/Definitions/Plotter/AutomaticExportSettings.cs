using System;

namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// The automatic export of a plotter's recorded values: on or off, the file written and the time
    /// between two exports.
    /// </summary>
    [Serializable]
    public class AutomaticExportSettings : ICloneable
    {
        public bool Acitvate { get; set; }

        public string FilePath { get; set; } = string.Empty;

        public TimeSpan Interval { get; set; } = TimeSpan.FromDays(1);

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
