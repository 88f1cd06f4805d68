/*
 * Holds a track count as an unsigned integer.
 */
#region Using Directives

using System.Xml.Serialization;

#endregion

namespace Sydefen.Utils.Sonos
{
    public class MediaInfo
    {
        public uint NrOfTracks { get; set; }
    }
}
