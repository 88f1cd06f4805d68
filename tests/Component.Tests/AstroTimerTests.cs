using System;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.AstroTimer;
using Sydefen.Definitions.AstroTimer;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The astro timer as the runtime drives it: set to send at startup, it sends the day's sunrise
    /// and sunset of its place, in its time zone, once all components are on.
    /// </summary>
    [TestFixture]
    public class AstroTimerTests
    {
        [Test]
        public void SendsSunriseAndSunsetOfItsPlaceAtStartup()
        {
            RecordingFacade facade = new RecordingFacade();
            AstroTimerComponent timer = new AstroTimerComponent();
            timer.ID = new PPCID(1, 2, 8);
            timer.CommunicationFacade = facade;
            timer.InitStaticProperties();
            string error = string.Empty;
            timer.TriggerValue("Timezone", TimeZoneInfo.Utc, ref error);
            timer.TriggerValue("Position", new LocationSettings() { Latitude = "0,0", Longitude = "0.0" }, ref error);
            timer.TriggerValue("PropertySendAtStartup", true, ref error);
            timer.AfterLoad();
            timer.TurnOn();
            try
            {
                timer.SendValuesAfterAllComponentsAreTurnedOn();
                DateTime end = DateTime.Now.AddSeconds(60);
                while (facade.SentOn("SunsetOffset").Count == 0 && DateTime.Now < end)
                {
                    Thread.Sleep(20);
                }

                // On the equator the sun rises near 06:00 and sets near 18:00 local (here UTC) time
                // all the year, give or take the equation of time.
                DateTime sunrise = (DateTime)facade.SentOn("SunriseTime")[0];
                DateTime sunset = (DateTime)facade.SentOn("SunsetTime")[0];
                Assert.That(sunrise.TimeOfDay, Is.InRange(new TimeSpan(5, 30, 0), new TimeSpan(6, 30, 0)));
                Assert.That(sunset.TimeOfDay, Is.InRange(new TimeSpan(17, 30, 0), new TimeSpan(18, 30, 0)));
                Assert.That((float)facade.SentOn("SunHours")[0], Is.InRange(12.0f, 12.25f));
            }
            finally
            {
                timer.TurnOff();
                timer.Dispose();
            }
        }

        [Test]
        public void TheSunriseOffsetTimeSentAtStartupUsesTheConfiguredOffset()
        {
            RecordingFacade facade = new RecordingFacade();
            AstroTimerComponent timer = new AstroTimerComponent();
            timer.ID = new PPCID(1, 2, 8);
            timer.CommunicationFacade = facade;
            timer.InitStaticProperties();
            string error = string.Empty;
            timer.TriggerValue("Timezone", TimeZoneInfo.Utc, ref error);
            timer.TriggerValue("Position", new LocationSettings() { Latitude = "0,0", Longitude = "0.0" }, ref error);
            timer.TriggerValue("PropertySunriseOffset", 30, ref error);
            timer.AfterLoad();
            timer.TurnOn();
            try
            {
                timer.SendValuesAfterAllComponentsAreTurnedOn();
                DateTime end = DateTime.Now.AddSeconds(60);
                while (facade.SentOn("SunriseOffsetTime").Count == 0 && DateTime.Now < end)
                {
                    Thread.Sleep(20);
                }

                DateTime sunrise = (DateTime)facade.SentOn("SunriseTime")[0];
                Assert.That((DateTime)facade.SentOn("SunriseOffsetTime")[0], Is.EqualTo(sunrise.AddMinutes(30)));
            }
            finally
            {
                timer.TurnOff();
                timer.Dispose();
            }
        }
    }
}
