using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions.PresenceSimulation
{
    /// <summary>
    /// Types of a channel's playback switch ("&lt;channel&gt;_Playback").
    /// </summary>
    public static class PresenceSimulationSPTypes
    {
        public static readonly Type PlaybackTypeSending = typeof(DataPointBooleanValue);

        public static readonly Type[] PlaybackTypeReceiving = { typeof(bool), typeof(DataPointBooleanValue) };
    }
}
