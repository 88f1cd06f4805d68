/*
 * Holds six string constants naming sun roof states and commands, from open and close through
 * comfort and vent to move and stop.
 */
namespace Sydefen.ComponentUtils.Tesla
{
    public class SunRoofStateStrings
    {
        public const string Open = "open";
        public const string Close = "close";
        public const string Comfort = "comfort";
        public const string Ventilation = "vent";
        public const string Move = "move";
        public const string Stop = "stop";
    }
}
