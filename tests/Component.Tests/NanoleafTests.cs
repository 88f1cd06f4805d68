using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ComponentUtils.Tests;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Nanoleaf;
using Sydefen.Definitions.Nanoleaf;

namespace Component.Tests
{
    /// <summary>
    /// The Nanoleaf component as the runtime drives it, against a panel controller on this machine
    /// (its API on port 16021): the controller's information and state are sent on the info and
    /// state data points, and a brightness beyond the controller's range is sent clamped to 100.
    /// </summary>
    [TestFixture]
    public class NanoleafTests
    {
        private const string Info = "{\"name\":\"Hall\",\"serialNo\":\"S19124C8036\",\"firmwareVersion\":\"1.5.0\",\"hardwareVersion\":\"1.6-2\",\"model\":\"NL22\"," +
            "\"state\":{\"on\":{\"value\":true},\"brightness\":{\"value\":80,\"max\":100,\"min\":0},\"hue\":{\"value\":0},\"sat\":{\"value\":0},\"ct\":{\"value\":4000},\"colorMode\":\"effect\"}," +
            "\"effects\":{\"select\":\"Flames\",\"effectsList\":[\"Flames\",\"Forest\"]}," +
            "\"panelLayout\":{\"layout\":{\"numPanels\":9,\"sideLength\":150}}}";

        [Test]
        public void InformationIsSentAndABrightnessAboveTheRangeIsSentAsTheMaximum()
        {
            List<string> stateWrites = new List<string>();
            Semaphore written = new Semaphore(0, 100);
            Func<string, string, string, Tuple<int, string>> controller = (method, path, body) =>
            {
                if (method == "GET" && path == "/api/v1/T0KEN")
                {
                    return Tuple.Create(200, Info);
                }
                if (method == "PUT" && path == "/api/v1/T0KEN/state")
                {
                    lock (stateWrites)
                    {
                        stateWrites.Add(body);
                    }
                    written.Release();
                    return Tuple.Create(204, "");
                }
                return Tuple.Create(401, "");
            };
            RecordingFacade facade = new RecordingFacade();
            Semaphore connected = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == "ConnectionState" && true.Equals(value)) connected.Release(); };
            using (new ComponentUtils.Tests.HttpPeer("http://127.0.0.1:16021/", controller))
            {
                NanoleafComponent nanoleaf = ComponentRun.Start(new NanoleafComponent(), facade, configure: c =>
                {
                    c._Property_Connection = new ConnectionConfig { Server = "127.0.0.1", AuthenticationToken = "T0KEN", Timeout = 5, UpdateInterval = 60 };
                    c._Property_DriverOnOff = true;
                });
                try
                {
                    nanoleaf.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(connected.WaitOne(30000), Is.True, "connected");
                    Assert.That(facade.SentOn("InfoName"), Is.EqualTo(new object[] { "Hall" }));
                    Assert.That(facade.SentOn("InfoModel"), Is.EqualTo(new object[] { "NL22" }));
                    Assert.That(facade.SentOn("StateOn"), Is.EqualTo(new object[] { true }));
                    Assert.That(Convert.ToInt32(facade.SentOn("StateBrightness").Single()), Is.EqualTo(80));
                    Assert.That(facade.SentOn("StateEffect"), Is.EqualTo(new object[] { "Flames" }));

                    ComponentRun.Receive(nanoleaf, "SetBrightness", (byte)150);
                    Assert.That(written.WaitOne(30000), Is.True, "state written");
                    Assert.That(stateWrites.Single(), Is.EqualTo("{\"brightness\":{\"value\":100}}"));
                }
                finally
                {
                    ComponentRun.Stop(nanoleaf);
                }
            }
        }
    }
}
