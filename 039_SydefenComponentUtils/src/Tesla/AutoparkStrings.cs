/*
 * Holds the string constants for the autopark commands: forward, reverse and abort.
 */
namespace Sydefen.ComponentUtils.Tesla
{
    public class AutoparkStrings
    {
        public const string Forward = "start_forward";
        public const string Reverse = "start_reverse";
        public const string Abort = "abort";
    }
}
