using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Husqvarna;
using Sydefen.Definitions.Husqvarna;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The Husqvarna component as the runtime drives it, against the mower cloud played by an HTTP
    /// peer on loopback: it signs in, reads its mower and sends an action; its data points show
    /// what it read.
    /// </summary>
    [TestFixture]
    public class HusqvarnaTests
    {
        private static KeyValuePair<int, string> Cloud(string method, string path, string body)
        {
            if (method == "POST" && path == "/v1/oauth2/token/")
            {
                return HttpPeer.Answer(200, "{\"access_token\":\"token-1\",\"refresh_token\":\"refresh-1\",\"expires_in\":86399,\"token_type\":\"Bearer\"}");
            }
            if (method == "GET" && path == "/v1/mowers")
            {
                return HttpPeer.Answer(200, "{\"data\":[{\"type\":\"mower\",\"id\":\"m-1\",\"attributes\":{"
                    + "\"system\":{\"name\":\"Robo\",\"model\":\"AM 430X\",\"serialNumber\":\"123\"},"
                    + "\"battery\":{\"batteryPercent\":77},"
                    + "\"mower\":{\"mode\":\"MAIN_AREA\",\"activity\":\"MOWING\",\"state\":\"IN_OPERATION\",\"errorCode\":0,\"errorCodeTimestamp\":0},"
                    + "\"calendar\":{\"tasks\":[{\"start\":420,\"duration\":180,\"monday\":true,\"tuesday\":false,\"wednesday\":true,\"thursday\":false,\"friday\":true,\"saturday\":false,\"sunday\":false}]},"
                    + "\"planner\":{\"nextStartTimestamp\":0,\"override\":{\"action\":\"NOT_ACTIVE\"},\"restrictedReason\":\"NONE\"},"
                    + "\"metadata\":{\"connected\":true,\"statusTimestamp\":1700000000000}}}]}");
            }
            if (method == "POST" && path == "/v1/mowers/m-1/actions")
            {
                return HttpPeer.Answer(202, "");
            }
            return HttpPeer.Answer(404, "{\"errors\":[{\"status\":\"404\",\"title\":\"not here\"}]}");
        }

        private static object WaitForValue(RecordingFacade facade, string spName)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < end)
            {
                List<object> values = facade.SentOn(spName);
                if (values.Count > 0 && values.Last() != null)
                {
                    return values.Last();
                }
                Thread.Sleep(50);
            }
            return null;
        }

        [Test]
        public void SignInMowerStatesAndAnActionGoThroughTheCloud()
        {
            using (HttpPeer cloud = new HttpPeer(Cloud))
            {
                HusqvarnaChannelList mowers = new HusqvarnaChannelList();
                mowers.Add("1", new HusqvarnaChannel { ID = 1, Name = "Robo", DeviceId = "m-1", NumberOfCalendarTasks = 1 });
                RecordingFacade facade = new RecordingFacade();
                HusqvarnaComponent husqvarna = ComponentRun.Start(new HusqvarnaComponent(), facade, configure: c =>
                {
                    c.SetValue("Channels", mowers);
                    c.SetValue("Connection", new HusqvarnaConnectionConfig
                    {
                        AuthenticationServer = "http://127.0.0.1:" + cloud.Port,
                        ApiServer = "http://127.0.0.1:" + cloud.Port,
                        User = "user@example.org",
                        Password = "secret",
                        ApplicationKey = "key"
                    });
                    c.SetValue("CyclicUpdate", true);
                    c.SetValue("DriverOnOff", true);
                });
                try
                {
                    husqvarna.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(WaitForValue(facade, "Robo#mower#SpSuffix_Attribute_Battery"), Is.EqualTo((byte)77));
                    Assert.That(WaitForValue(facade, "Robo#mower#SpSuffix_Attribute_Mower_Activity"), Is.EqualTo("MOWING"));
                    Assert.That(WaitForValue(facade, "Robo#mower#Calendar 0#SpSuffix_Attribute_Calendar_Start"), Is.EqualTo(420));
                    Assert.That(WaitForValue(facade, "Robo#mower#SpSuffix_Attribute_Meta_Connected"), Is.EqualTo(true));
                    Assert.That(cloud.Received, Has.Some.StartsWith("POST /v1/oauth2/token/ username=user%40example.org&password=secret"));

                    ComponentRun.Receive(husqvarna, "Robo#mower#SpSuffix_Command_Pause", true);
                    DateTime end = DateTime.Now.AddSeconds(20);
                    while (DateTime.Now < end && !cloud.Received.Any(r => r.StartsWith("POST /v1/mowers/m-1/actions")))
                    {
                        Thread.Sleep(50);
                    }
                    Assert.That(cloud.Received, Has.Some.EqualTo("POST /v1/mowers/m-1/actions {\"data\":{\"type\":\"Pause\"}}"));
                }
                finally
                {
                    ComponentRun.Stop(husqvarna);
                }
            }
        }

        [Test]
        public void CyclicUpdateSwitchedOnAtRunTimeStartsPolling()
        {
            using (HttpPeer cloud = new HttpPeer(Cloud))
            {
                HusqvarnaChannelList mowers = new HusqvarnaChannelList();
                mowers.Add("1", new HusqvarnaChannel { ID = 1, Name = "Robo", DeviceId = "m-1", NumberOfCalendarTasks = 1 });
                RecordingFacade facade = new RecordingFacade();
                HusqvarnaComponent husqvarna = ComponentRun.Start(new HusqvarnaComponent(), facade, configure: c =>
                {
                    c.SetValue("Channels", mowers);
                    c.SetValue("Connection", new HusqvarnaConnectionConfig
                    {
                        AuthenticationServer = "http://127.0.0.1:" + cloud.Port,
                        ApiServer = "http://127.0.0.1:" + cloud.Port,
                        User = "user@example.org",
                        Password = "secret",
                        ApplicationKey = "key"
                    });
                    c.SetValue("CyclicUpdate", false);
                    c.SetValue("UpdateInterval", (ushort)1);
                    c.SetValue("DriverOnOff", true);
                });
                try
                {
                    husqvarna.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(cloud.Received, Has.None.StartsWith("GET /v1/mowers"), "no polling while cyclic update is off");

                    ComponentRun.Receive(husqvarna, "SPCyclicUpdate", true);

                    Assert.That(WaitForValue(facade, "Robo#mower#SpSuffix_Attribute_Battery"), Is.EqualTo((byte)77));
                }
                finally
                {
                    ComponentRun.Stop(husqvarna);
                }
            }
        }
    }
}
