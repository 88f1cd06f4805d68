using System;
using System.Globalization;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.PrayTimer;
using Sydefen.Definitions;
using Sydefen.Definitions.PrayTimer;

namespace Component.Tests
{
    /// <summary>
    /// The prayer timer as the runtime drives it: a place, its time zone and a calculation method
    /// set in the editor, the day's times sent when all components are on.
    /// </summary>
    [TestFixture]
    public class PrayTimerTests
    {
        [Test]
        public void TimesOfTheDayAreSentInTheirOrderAroundLocalNoon()
        {
            RecordingFacade facade = new RecordingFacade();
            PrayTimerComponent timer = ComponentRun.Start(new PrayTimerComponent(), facade, configure: c =>
            {
                ComponentRun.Set(c, "Position", new LocationSettings { Latitude = "21.4225", Longitude = "39,8262" });
                ComponentRun.Set(c, "Timezone", TimeZoneInfo.CreateCustomTimeZone("UTC+3", TimeSpan.FromHours(3), "UTC+3", "UTC+3"));
                ComponentRun.Set(c, "CalculationMethod", CalculationMethod.MuslimWorldLeague);
            });
            try
            {
                timer.SendValuesAfterAllComponentsAreTurnedOn();

                string[] names = { "FajrStartTime", "SunriseStartTime", "DhuhrStartTime", "AsrStartTime", "SunsetStartTime", "MaghribStartTime", "IshaStartTime" };
                TimeSpan[] times = Array.ConvertAll(names, n => ((DateTime)facade.SentOn(n)[0]).TimeOfDay);
                for (int i = 1; i < times.Length; i++)
                {
                    Assert.That(times[i], Is.GreaterThanOrEqualTo(times[i - 1]), names[i]);
                }
                // Mecca's solar noon lies between 12:05 and 12:45 local time all year; its day is
                // between 10.5 and 13.7 hours long; Isha (17 degrees) is more than an hour after sunset.
                Assert.That(times[2], Is.InRange(new TimeSpan(12, 5, 0), new TimeSpan(12, 45, 0)));
                Assert.That((times[4] - times[1]).TotalHours, Is.InRange(10.5, 13.7));
                Assert.That((times[6] - times[4]).TotalMinutes, Is.InRange(60, 100));
            }
            finally
            {
                ComponentRun.Stop(timer);
            }
        }

        [Test]
        public void TheNextPrayerFollowsTheClockOfTheConfiguredTimeZone()
        {
            // A place half a day away from this machine's clock, so the machine's time of day
            // would name another prayer.
            double local = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalHours;
            double hours = local + 12 <= 14 ? local + 12 : local - 12;
            TimeZoneInfo zone = TimeZoneInfo.CreateCustomTimeZone("Far", TimeSpan.FromHours(hours), "Far", "Far");
            RecordingFacade facade = new RecordingFacade();
            PrayTimerComponent timer = ComponentRun.Start(new PrayTimerComponent(), facade, configure: c =>
            {
                ComponentRun.Set(c, "Position", new LocationSettings { Latitude = "0", Longitude = (hours * 15).ToString(CultureInfo.InvariantCulture) });
                // The zone comes as the property's own type, as a stored value or an undo gives it.
                ComponentRun.Set(c, "Timezone", new TimeZoneInfoSurrogate { Tzi = zone });
                ComponentRun.Set(c, "CalculationMethod", CalculationMethod.MuslimWorldLeague);
            });
            try
            {
                TimeSpan before = TimeZoneInfo.ConvertTime(DateTime.UtcNow, zone).TimeOfDay;
                timer.SendValuesAfterAllComponentsAreTurnedOn();
                TimeSpan after = TimeZoneInfo.ConvertTime(DateTime.UtcNow, zone).TimeOfDay;

                Func<string, TimeSpan> time = n => ((DateTime)facade.SentOn(n)[0]).TimeOfDay;
                Func<TimeSpan, string> next = now =>
                    now >= time("FajrStartTime") && now <= time("DhuhrStartTime") ? "Dhuhr"
                    : now >= time("DhuhrStartTime") && now <= time("AsrStartTime") ? "Asr"
                    : now >= time("AsrStartTime") && now <= time("MaghribStartTime") ? "Maghrib"
                    : now >= time("MaghribStartTime") && now <= time("IshaStartTime") ? "Isha"
                    : "Fajr";
                Assert.That(facade.SentOn("NextPrayTimeName")[0], Is.EqualTo(next(before)).Or.EqualTo(next(after)));
            }
            finally
            {
                ComponentRun.Stop(timer);
            }
        }
    }
}
