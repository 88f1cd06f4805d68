/*
 * Groups a channel with an optional enable flag and an optional maximum current.
 */
using Sydefen.Definitions.DLMv2;

namespace Sydefen.ComponentUtils.DLMv2
{
    public class Commands
    {
        private Channel Channel;
        private bool? Enable;
        private double? MaxCurrent;
    }
}
