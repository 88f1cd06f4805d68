using System;

namespace Sydefen.Definitions.PrayTimer
{
    /// <summary>
    /// Computes the prayer times of a day from the sun's position: its declination and the
    /// equation of time (low-precision solar coordinates), the times when the sun stands at a
    /// given angle below the horizon (Fajr, Isha, sunrise and sunset at 0.833°), noon (Dhuhr),
    /// the Asr shadow length, then the time zone and the high-latitude bounds. The methods keep
    /// the names and numbering its caller uses (setCalcMethod, setAsrMethod, setHighLatsMethod,
    /// getDatePrayerTimes giving seven "HH:mm" texts: Fajr, Sunrise, Dhuhr, Asr, Sunset, Maghrib,
    /// Isha).
    /// </summary>
    public class PrayTime
    {
        #region Attributes
        /// <summary>
        /// Per method: Fajr angle, Maghrib selector (0 angle, 1 minutes after sunset), Maghrib
        /// value, Isha selector (0 angle, 1 minutes after Maghrib), Isha value.
        /// </summary>
        private static readonly double[][] MethodParams =
        {
            new double[] { 16, 0, 4, 0, 14 },    // Jafari
            new double[] { 18, 1, 0, 0, 18 },    // Karachi
            new double[] { 15, 1, 0, 0, 15 },    // ISNA
            new double[] { 18, 1, 0, 0, 17 },    // Muslim World League
            new double[] { 18.5, 1, 0, 1, 90 },  // Makkah (Umm al-Qura)
            new double[] { 19.5, 1, 0, 0, 17.5 },// Egypt
            new double[] { 18, 1, 0, 0, 17 },    // custom
            new double[] { 17.7, 0, 4.5, 0, 14 } // Tehran
        };

        private int _CalcMethod = 3;
        private int _AsrMethod = 0;
        private int _HighLatsMethod = 1;

        private double _Latitude;
        private double _Longitude;
        private double _TimeZone;
        private double _JDate;
        #endregion Attributes

        #region Methods
        public void setCalcMethod(int methodID)
        {
            _CalcMethod = methodID >= 0 && methodID < MethodParams.Length ? methodID : 3;
        }

        public void setAsrMethod(int methodID)
        {
            _AsrMethod = methodID == 1 ? 1 : 0;
        }

        public void setHighLatsMethod(int methodID)
        {
            _HighLatsMethod = methodID >= 0 && methodID <= 3 ? methodID : 0;
        }

        /// <summary>
        /// The seven times of the date at the place, in the given time zone (hours from UTC).
        /// </summary>
        public string[] getDatePrayerTimes(int year, int month, int day, double latitude, double longitude, int timeZone)
        {
            _Latitude = latitude;
            _Longitude = longitude;
            _TimeZone = timeZone;
            _JDate = JulianDate(year, month, day) - longitude / (15.0 * 24.0);

            double[] times = { 5, 6, 12, 13, 18, 18, 18 };
            times = ComputeTimes(DayPortion(times));
            times = AdjustTimes(times);

            string[] result = new string[times.Length];
            for (int i = 0; i < times.Length; i++)
            {
                result[i] = FloatToTime24(times[i]);
            }
            return result;
        }

        private double[] ComputeTimes(double[] t)
        {
            double[] p = MethodParams[_CalcMethod];
            double fajr = SunAngleTime(p[0], t[0], true);
            double sunrise = SunAngleTime(0.833, t[1], true);
            double dhuhr = MidDay(t[2]);
            double asr = AsrTime(1 + _AsrMethod, t[3]);
            double sunset = SunAngleTime(0.833, t[4], false);
            double maghrib = SunAngleTime(p[2], t[5], false);
            double isha = SunAngleTime(p[4], t[6], false);
            return new double[] { fajr, sunrise, dhuhr, asr, sunset, maghrib, isha };
        }

        private double[] AdjustTimes(double[] times)
        {
            for (int i = 0; i < times.Length; i++)
            {
                times[i] += _TimeZone - _Longitude / 15.0;
            }

            double[] p = MethodParams[_CalcMethod];
            if (p[1] == 1)
            {
                times[5] = times[4] + p[2] / 60.0;
            }
            if (p[3] == 1)
            {
                times[6] = times[5] + p[4] / 60.0;
            }

            if (_HighLatsMethod != 0)
            {
                AdjustHighLatTimes(times);
            }
            return times;
        }

        /// <summary>
        /// Bounds Fajr before sunrise and Isha (and an angle-based Maghrib) after sunset by the
        /// method's part of the night.
        /// </summary>
        private void AdjustHighLatTimes(double[] times)
        {
            double[] p = MethodParams[_CalcMethod];
            double nightTime = TimeDiff(times[4], times[1]);

            double fajrDiff = NightPortion(p[0]) * nightTime;
            if (double.IsNaN(times[0]) || TimeDiff(times[0], times[1]) > fajrDiff)
            {
                times[0] = times[1] - fajrDiff;
            }

            double ishaAngle = p[3] == 0 ? p[4] : 18;
            double ishaDiff = NightPortion(ishaAngle) * nightTime;
            if (double.IsNaN(times[6]) || TimeDiff(times[4], times[6]) > ishaDiff)
            {
                times[6] = times[4] + ishaDiff;
            }

            double maghribAngle = p[1] == 0 ? p[2] : 4;
            double maghribDiff = NightPortion(maghribAngle) * nightTime;
            if (double.IsNaN(times[5]) || TimeDiff(times[4], times[5]) > maghribDiff)
            {
                times[5] = times[4] + maghribDiff;
            }
        }

        private double NightPortion(double angle)
        {
            switch (_HighLatsMethod)
            {
                case 1: return 1.0 / 2.0;
                case 2: return 1.0 / 7.0;
                default: return angle / 60.0;
            }
        }

        private static double[] DayPortion(double[] times)
        {
            double[] result = new double[times.Length];
            for (int i = 0; i < times.Length; i++)
            {
                result[i] = times[i] / 24.0;
            }
            return result;
        }

        /// <summary>
        /// Declination of the sun and the equation of time (hours) at a Julian date.
        /// </summary>
        private static void SunPosition(double jd, out double declination, out double equation)
        {
            double d = jd - 2451545.0;
            double g = FixAngle(357.529 + 0.98560028 * d);
            double q = FixAngle(280.459 + 0.98564736 * d);
            double l = FixAngle(q + 1.915 * Sin(g) + 0.020 * Sin(2 * g));
            double e = 23.439 - 0.00000036 * d;

            declination = ArcSin(Sin(e) * Sin(l));
            double ra = ArcTan2(Cos(e) * Sin(l), Cos(l)) / 15.0;
            equation = q / 15.0 - FixHour(ra);
        }

        private double MidDay(double t)
        {
            double declination, equation;
            SunPosition(_JDate + t, out declination, out equation);
            return FixHour(12 - equation);
        }

        /// <summary>
        /// Time when the sun is the given angle below the horizon, before noon (ccw) or after.
        /// </summary>
        private double SunAngleTime(double angle, double t, bool ccw)
        {
            double declination, equation;
            SunPosition(_JDate + t, out declination, out equation);
            double noon = MidDay(t);
            double v = ArcCos((-Sin(angle) - Sin(declination) * Sin(_Latitude)) /
                (Cos(declination) * Cos(_Latitude))) / 15.0;
            return noon + (ccw ? -v : v);
        }

        /// <summary>
        /// Asr: the shadow reaches factor times the object's length plus its noon shadow.
        /// </summary>
        private double AsrTime(int factor, double t)
        {
            double declination, equation;
            SunPosition(_JDate + t, out declination, out equation);
            double angle = -ArcCot(factor + Tan(Math.Abs(_Latitude - declination)));
            return SunAngleTime(angle, t, false);
        }

        private static double JulianDate(int year, int month, int day)
        {
            if (month <= 2)
            {
                year -= 1;
                month += 12;
            }
            double a = Math.Floor(year / 100.0);
            double b = 2 - a + Math.Floor(a / 4.0);
            return Math.Floor(365.25 * (year + 4716)) + Math.Floor(30.6001 * (month + 1)) + day + b - 1524.5;
        }

        private static string FloatToTime24(double time)
        {
            if (double.IsNaN(time))
            {
                return "-----";
            }
            time = FixHour(time + 0.5 / 60.0);
            int hours = (int)Math.Floor(time);
            int minutes = (int)Math.Floor((time - hours) * 60.0);
            return hours.ToString("00") + ":" + minutes.ToString("00");
        }

        private static double TimeDiff(double time1, double time2)
        {
            return FixHour(time2 - time1);
        }

        private static double FixAngle(double a)
        {
            a -= 360.0 * Math.Floor(a / 360.0);
            return a < 0 ? a + 360.0 : a;
        }

        private static double FixHour(double a)
        {
            a -= 24.0 * Math.Floor(a / 24.0);
            return a < 0 ? a + 24.0 : a;
        }

        private static double Sin(double d) { return Math.Sin(d * Math.PI / 180.0); }
        private static double Cos(double d) { return Math.Cos(d * Math.PI / 180.0); }
        private static double Tan(double d) { return Math.Tan(d * Math.PI / 180.0); }
        private static double ArcSin(double x) { return Math.Asin(x) * 180.0 / Math.PI; }
        private static double ArcCos(double x) { return Math.Acos(x) * 180.0 / Math.PI; }
        private static double ArcTan2(double y, double x) { return Math.Atan2(y, x) * 180.0 / Math.PI; }
        private static double ArcCot(double x) { return Math.Atan(1.0 / x) * 180.0 / Math.PI; }
        #endregion Methods
    }
}
