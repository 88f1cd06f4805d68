using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.FidelioRoomInfo;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.FidelioRoomInfo;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The Fidelio room info component as the runtime drives it, against the hotel system's room
    /// info interface that an HTTP listener on this machine stands for: the events query goes out
    /// with the login and the definite-status condition, and the event of the reply reaches the
    /// Calendar output as a line with its room's mapped output name and its start and end.
    /// </summary>
    [TestFixture]
    public class FidelioRoomInfoTests
    {
        [Test]
        public void SyncsAnEventOntoTheCalendarOutput()
        {
            using (HttpPeer hotel = new HttpPeer((method, path, body) =>
            {
                // The reply carries the Id of the query back.
                string id = Regex.Match(body, "Id=\"(\\d+)\"").Groups[1].Value;
                return HttpPeer.Answer(200,
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><GetResponse><Response Id=\"" + id + "\"><QueryResponse><Rows><Row><Fields>" +
                    "<Field Name=\"EventID\">77</Field><Field Name=\"EventName\">Gala</Field>" +
                    "<Field Name=\"EventStartDate\">10.03.2024</Field><Field Name=\"EventStartTime\">18:30</Field>" +
                    "<Field Name=\"EventEndDate\">11.03.2024</Field><Field Name=\"EventEndTime\">01:15</Field>" +
                    "<Field Name=\"EventInfoBoard\">Board</Field><Field Name=\"EventRoomID\">R1</Field>" +
                    "</Fields></Row></Rows></QueryResponse></Response></GetResponse>");
            }))
            {
                RecordingFacade facade = new RecordingFacade();
                string calendar = null;
                ManualResetEvent calendarSent = new ManualResetEvent(false);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Calendar" && !string.IsNullOrEmpty(value as string))
                    {
                        calendar = (string)value;
                        calendarSent.Set();
                    }
                };
                FidelioRoomInfoComponent component = ComponentRun.Start(new FidelioRoomInfoComponent(), facade, configure: c =>
                {
                    FidelioRoomInfoMappingList mappings = new FidelioRoomInfoMappingList();
                    mappings.Add("R1", new FidelioRoomInfoMapping { Name = "R1", CalendarOutputBaseName = "Hall" });
                    ComponentRun.Set(c, "RoomMappings", mappings);
                    ComponentRun.Set(c, "Url", "http://127.0.0.1:" + hotel.Port + "/roominfo");
                    ComponentRun.Set(c, "User", "front");
                    ComponentRun.Set(c, "Password", "desk");
                    ComponentRun.Set(c, "ResponseCulture", Cultures.DE_DE);
                });
                try
                {
                    component.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(calendarSent.WaitOne(30000), Is.True, "the calendar line was sent");

                    string request = hotel.Received[0];
                    Assert.That(request, Does.StartWith("POST /roominfo "));
                    Assert.That(request, Does.Contain("User=\"front\"").And.Contain("Password=\"desk\""));
                    Assert.That(request, Does.Contain("Field=\"EventStatusIsDEF\""));

                    string[] line = calendar.TrimEnd('\r', '\n').Split(';');
                    Assert.That(line[0], Is.EqualTo("Gala - Board"));
                    Assert.That(line[2], Is.EqualTo(new DateTime(2024, 3, 10, 18, 30, 0).ToString()));
                    Assert.That(line[3], Is.EqualTo(new DateTime(2024, 3, 11, 1, 15, 0).ToString()), "the end is the event's end date");
                    Assert.That(line[4], Is.EqualTo("Hall"), "the room's mapped output");
                    Assert.That(line[5], Is.EqualTo("77_Hall"));
                }
                finally
                {
                    ComponentRun.Stop(component);
                }
            }
        }

        [Test]
        public void TheEventsQueryAsksForEventsOverlappingTheSyncPeriod()
        {
            using (HttpPeer hotel = new HttpPeer((method, path, body) =>
            {
                string id = Regex.Match(body, "Id=\"(\\d+)\"").Groups[1].Value;
                return HttpPeer.Answer(200,
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><GetResponse><Response Id=\"" + id + "\"><QueryResponse><Rows><Row><Fields>" +
                    "<Field Name=\"EventID\">77</Field><Field Name=\"EventName\">Gala</Field>" +
                    "<Field Name=\"EventStartDate\">10.03.2024</Field><Field Name=\"EventStartTime\">18:30</Field>" +
                    "<Field Name=\"EventEndDate\">11.03.2024</Field><Field Name=\"EventEndTime\">01:15</Field>" +
                    "<Field Name=\"EventRoomID\">R1</Field>" +
                    "</Fields></Row></Rows></QueryResponse></Response></GetResponse>");
            }))
            {
                RecordingFacade facade = new RecordingFacade();
                ManualResetEvent calendarSent = new ManualResetEvent(false);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Calendar" && !string.IsNullOrEmpty(value as string))
                    {
                        calendarSent.Set();
                    }
                };
                FidelioRoomInfoComponent component = ComponentRun.Start(new FidelioRoomInfoComponent(), facade, configure: c =>
                {
                    FidelioRoomInfoMappingList mappings = new FidelioRoomInfoMappingList();
                    mappings.Add("R1", new FidelioRoomInfoMapping { Name = "R1", CalendarOutputBaseName = "Hall" });
                    ComponentRun.Set(c, "RoomMappings", mappings);
                    ComponentRun.Set(c, "Url", "http://127.0.0.1:" + hotel.Port + "/roominfo");
                    ComponentRun.Set(c, "SyncPeriod", 7);
                    ComponentRun.Set(c, "ResponseCulture", Cultures.DE_DE);
                });
                try
                {
                    component.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(calendarSent.WaitOne(30000), Is.True, "the calendar line was sent");

                    string request = hotel.Received[0];
                    string today = DateTime.Now.ToString("dd.MM.yyyy");
                    string lastDay = DateTime.Now.AddDays(7).ToString("dd.MM.yyyy");
                    Assert.That(request, Does.Contain("Field=\"EventStartDate\" Operation=\"LessOrEqualThan\" Value=\"" + lastDay + "\""), "events starting up to the end of the period");
                    Assert.That(request, Does.Contain("Field=\"EventEndDate\" Operation=\"GreaterOrEqualThan\" Value=\"" + today + "\""), "events ending today or later");
                }
                finally
                {
                    ComponentRun.Stop(component);
                }
            }
        }
    }
}
