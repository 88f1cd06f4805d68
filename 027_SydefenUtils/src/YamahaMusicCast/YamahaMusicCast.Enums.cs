/*
 * Repeat modes and playback sources for the MusicCast code; both enums start with Unknown, so an
 * unset field of either type reads as Unknown.
 */
using Sydefen.Utils.Upnp;
using Sydefen.Utils.Common;

namespace Sydefen.Utils.YamahaMusicCast
{
    public enum RepeatModes
    {
        Unknown,
        RepeatOff,
        RepeatOne,
        RepeatAll
    }
    
    public enum Sources
    {
        Unknown,
        Invalid,
        Slave,
        InternetRadio,
        Pandora,
        Airplay,
        StoredMusic,
        Aux,
        OffSource,
        CurratedRadio,
        Standby,
        Update,
        Deezer,
        Spotify,
        Iheart,
        Blootooth,
        TuneIn
    }
}
