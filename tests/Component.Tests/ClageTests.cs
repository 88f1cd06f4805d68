using System;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Clage;
using Sydefen.Definitions.Clage;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The Clage component as the runtime drives it, against a CLAGE home server peer on loopback
    /// HTTP: its heater's values come out on the channel's data points (tenths as whole units)
    /// and a set point written to the channel goes to the home server in tenths.
    /// </summary>
    [TestFixture]
    public class ClageTests
    {
        private static bool WaitFor(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!condition() && DateTime.Now < until)
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        [Test]
        public void HeaterValuesArePublishedAndASetPointIsSent()
        {
            using (HttpPeer peer = new HttpPeer((method, path, body) =>
            {
                if (path == "/") return HttpPeer.Answer(200, "{\"success\":true,\"server\":{\"id\":\"hs1\",\"name\":\"Bathroom server\"}}");
                if (path == "/devices") return HttpPeer.Answer(200, "{\"success\":true,\"rev\":7,\"devices\":[{\"id\":\"heater1\",\"name\":\"Bath\",\"connected\":true,\"info\":{\"flags\":0,\"setpoint\":400}}]}");
                if (path == "/devices/status/heater1") return HttpPeer.Answer(200, "{\"success\":true,\"devices\":[{\"id\":\"heater1\",\"status\":{\"setpoint\":420,\"tIn\":118}}]}");
                if (path == "/devices/setpoint/heater1") return HttpPeer.Answer(200, "{\"success\":true}");
                return HttpPeer.Answer(200, "{\"success\":false,\"error\":1}");
            }))
            {
                RecordingFacade net = new RecordingFacade();
                ClageComponent clage = ComponentRun.Start(new ClageComponent(), net, configure: c =>
                {
                    ClageChannelList channels = new ClageChannelList();
                    channels.AddCandidate(new ClageChannel { Name = "heater1" });
                    c.SetValue("Channels", channels);
                    c.SetValue("Connection", new ConnectionConfig { Ip = "127.0.0.1:" + peer.Port, UseHttps = false, Password = "smart", Timeout = 20000 });
                    c.SetValue("UpdateInterval", 60);
                    c.SetValue("UpdateIntervalFast", 10);
                    c.SetValue("DriverOnOff", true);
                });
                try
                {
                    Assert.That(WaitFor(() => net.SentOn("heater1#SpNameSuffixStatusTIn").Count > 0), Is.True, "heater state published");
                    Assert.That(net.SentOn("heater1#SpNameSuffixStatusTIn").First(), Is.EqualTo(11.8f));
                    Assert.That(net.SentOn("heater1#SpNameSuffixInfoSetpoint"), Does.Contain(42f));
                    Assert.That(net.SentOn("heater1#SpNameSuffixName"), Does.Contain("Bath"));
                    Assert.That(net.SentOn("ConnectionState"), Does.Contain(true));

                    ComponentRun.Receive(clage, "heater1#SpNameSuffixInfoSetpoint", 45);
                    Assert.That(peer.Received, Does.Contain("PUT /devices/setpoint/heater1 data=450&cid=0"));
                }
                finally
                {
                    ComponentRun.Stop(clage);
                }
            }
        }
    }
}
