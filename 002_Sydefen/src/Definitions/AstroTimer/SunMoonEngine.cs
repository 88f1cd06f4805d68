using System;

namespace Sydefen.Definitions.AstroTimer
{
    /// <summary>
    /// The moon's phase at a place and day: its age since the last new moon and the lit part of
    /// its disc. The age follows the mean synodic month from a known new moon.
    /// </summary>
    public class SunMoonEngine
    {
        #region Nested types
        /// <summary>
        /// Result of Compute.
        /// </summary>
        public class SunMoonRiseSet
        {
            /// <summary>
            /// Days since the last new moon (0 up to 29.53).
            /// </summary>
            public double moonAgeInDays;

            /// <summary>
            /// Lit part of the moon's disc in percent (0 at new moon, 100 at full moon).
            /// </summary>
            public double visibleAreaPercentage;
        }
        #endregion Nested types

        #region Constants
        /// <summary>
        /// Mean length of the synodic month in days.
        /// </summary>
        private const double SYNODIC_MONTH = 29.530588853;

        /// <summary>
        /// A new moon: 6 January 2000, 18:14 UTC.
        /// </summary>
        private static readonly DateTime REFERENCE_NEW_MOON = new DateTime(2000, 1, 6, 18, 14, 0, DateTimeKind.Utc);
        #endregion Constants

        #region Attributes
        private readonly double _Latitude;
        private readonly double _Longitude;
        private readonly DateTime _Time;
        #endregion Attributes

        #region Constructors
        /// <param name="latitude">latitude of the place in degrees</param>
        /// <param name="longitude">longitude of the place in degrees</param>
        /// <param name="hourOfDay">local hour of the day the values are computed for</param>
        /// <param name="date">the day</param>
        public SunMoonEngine(double latitude, double longitude, int hourOfDay, DateTime date)
        {
            _Latitude = latitude;
            _Longitude = longitude;
            _Time = date.Date.AddHours(hourOfDay);
        }
        #endregion Constructors

        #region Methods
        public SunMoonRiseSet Compute()
        {
            double days = (_Time.ToUniversalTime() - REFERENCE_NEW_MOON).TotalDays;
            double age = days % SYNODIC_MONTH;
            if (age < 0)
            {
                age += SYNODIC_MONTH;
            }

            SunMoonRiseSet result = new SunMoonRiseSet();
            result.moonAgeInDays = age;
            result.visibleAreaPercentage = (1 - Math.Cos(2 * Math.PI * age / SYNODIC_MONTH)) / 2 * 100;
            return result;
        }
        #endregion Methods
    }
}
