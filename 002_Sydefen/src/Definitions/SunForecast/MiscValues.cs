using System;

namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// Fixed values of the sun forecast.
    /// </summary>
    public static class MiscValues
    {
        /// <summary>
        /// The output "ALL" of the channel restriction calendar: an appointment for it restricts
        /// every channel. A fixed value, so that saved appointments keep pointing at it.
        /// </summary>
        public static readonly Guid AllChannelsGuid = new Guid("5f0a1c2e-7b3d-4e59-9a61-0c8d2e4f6a11");
    }
}
