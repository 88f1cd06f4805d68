/*
 * String constants naming device control operations, one per request kind: info, bass, volume, now
 * playing, presets, keys, source selection, zones and speaker. The values are exact,
 * case-sensitive text, and ZoneInfo maps to getZone rather than to its own name.
 */
namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    public class ControlMethods
    {
        public const string DeviceInfo = "info";
        public const string BassCapabilities = "bassCapabilities";
        public const string Bass = "bass";
        public const string Volume = "volume";
        public const string NowPlaying = "now_playing";
        public const string Presets = "presets";
        public const string Key = "key";
        public const string SelectSource = "select";
        public const string SetZone = "setZone";
        public const string AddZoneSlave = "addZoneSlave";
        public const string RemoveZoneSlave = "removeZoneSlave";
        public const string Speaker = "speaker";
        public const string ZoneInfo = "getZone";

    }
}
