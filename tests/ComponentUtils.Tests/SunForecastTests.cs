using System;
using System.Collections.Generic;
using NUnit.Framework;
using Sydefen.ComponentUtils.SunForecast;
using Sydefen.Definitions.SunForecast;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The sun forecast's placement: a channel that may not use mains power runs only where the
    /// forecast's surplus covers its power, and a channel placed first takes its share of that
    /// surplus from the channels placed after it. The strict-priority placer gives each channel's
    /// run to the channel as an appointment.
    /// </summary>
    [TestFixture]
    public class SunForecastTests
    {
        [Test]
        public void SolarChannelsShareTheSurplusByPriority()
        {
            DateTime day = DateTime.Today.AddDays(1);
            SortedDictionary<DateTime, long> forecast;
            Channel pump, heater;
            ChannelList channels = PumpAndHeaterUnderAMiddaySurplus(day, out forecast, out pump, out heater);

            new AppointmentPlacer_PlaceExactDurations().PlaceChannels(channels, forecast, day, 0, day, 0, null,
                new SortedDictionary<DateTime, double>(), new SortedDictionary<DateTime, double>());

            Assert.That(pump.NewAppointments, Has.Count.EqualTo(1));
            Assert.That(pump.NewAppointments[0].Start, Is.EqualTo(day.AddHours(12)));
            Assert.That(pump.NewAppointments[0].End, Is.EqualTo(day.AddHours(13)));
            // 3000 W minus the pump's 2000 W leaves too little beside it: the heater follows it.
            Assert.That(heater.NewAppointments, Has.Count.EqualTo(1));
            Assert.That(heater.NewAppointments[0].Start, Is.EqualTo(day.AddHours(13)));
            Assert.That(heater.NewAppointments[0].End, Is.EqualTo(day.AddHours(14)));
        }

        [Test]
        public void StrictPriorityPlacementGivesTheChannelItsRunAsAnAppointment()
        {
            DateTime day = DateTime.Today.AddDays(1);
            SortedDictionary<DateTime, long> forecast;
            Channel pump, heater;
            ChannelList channels = PumpAndHeaterUnderAMiddaySurplus(day, out forecast, out pump, out heater);

            new AppointmentPlacer_StrictPriorityBased().PlaceChannels(channels, forecast, day, 0, day);

            // The pump runs while the sun lasts; the 1000 W left beside it does not start the heater.
            Assert.That(pump.NewAppointments, Has.Count.EqualTo(1));
            Assert.That(pump.NewAppointments[0].Start, Is.EqualTo(day.AddHours(12)));
            Assert.That(pump.NewAppointments[0].End, Is.EqualTo(day.AddHours(14)));
            Assert.That(heater.NewAppointments, Is.Empty);
        }

        /// <summary>
        /// Two 2000 W channels of an hour each, the pump first, and 3000 W of surplus from 12:00 to
        /// 14:00 of the given day.
        /// </summary>
        private static ChannelList PumpAndHeaterUnderAMiddaySurplus(DateTime day, out SortedDictionary<DateTime, long> forecast, out Channel pump, out Channel heater)
        {
            forecast = new SortedDictionary<DateTime, long>
            {
                { day, 0 },
                { day.AddHours(12), 3000 },
                { day.AddHours(14), 0 },
            };
            ChannelList channels = new ChannelList();
            pump = new Channel { ID = 1, Name = "Pump", Power = 2000, Duration = 60, Priority = 2 };
            heater = new Channel { ID = 2, Name = "Heater", Power = 2000, Duration = 60, Priority = 1 };
            channels.Add("Pump", pump);
            channels.Add("Heater", heater);
            return channels;
        }
    }
}
