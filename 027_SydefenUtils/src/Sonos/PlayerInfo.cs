/*
 * Holds a track's URI, its one-based index, its metadata text, the elapsed time within it, and its
 * total duration.
 */
#region Using Directives

using System;
using System.Xml.Serialization;

#endregion

namespace Sydefen.Utils.Sonos
{
    public class PlayerInfo
    {
        #region Properties

        public string TrackURI { get; set; } 
        public uint TrackIndex { get; set; }
        public string TrackMetaData { get; set; }
        public System.TimeSpan RelTime { get; set; }
        public System.TimeSpan TrackDuration { get; set; }
        #endregion

    }
}
