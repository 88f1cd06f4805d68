using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions.LightScene
{
    /// <summary>
    /// Types of the shared properties of the light scene component.
    /// </summary>
    public static class LightSceneTypes
    {
        /// <summary>
        /// The "_Ignore" shared property of a channel sends whether the current scene ignores it...
        /// </summary>
        public static readonly Type IgnoreTypeSending = typeof(DataPointBooleanValue);

        /// <summary>
        /// ...and takes whether it is to be ignored.
        /// </summary>
        public static readonly Type[] IgnoreTypeReceiving = new Type[] { typeof(bool), typeof(DataPointBooleanValue) };
    }
}
