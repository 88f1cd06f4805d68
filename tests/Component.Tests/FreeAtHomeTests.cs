using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.FreeAtHome;
using Sydefen.Definitions.FreeAtHome;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The free@home component as the runtime drives it, against a System Access Point peer on
    /// loopback HTTP: the configuration it reads at its start sends the value of an output marked
    /// as data point on that data point.
    /// </summary>
    [TestFixture]
    public class FreeAtHomeTests
    {
        private const string SysApId = "00000000-0000-0000-0000-000000000000";

        private static FreeAtHomeChannel Entry(int id, int parentId, ChannelType type, string freeAtHomeId)
        {
            return new FreeAtHomeChannel { ID = id, ParentId = parentId, ChannelType = type, FreeAtHomeId = freeAtHomeId, Name = freeAtHomeId };
        }

        [Test]
        public void OutputOfTheConfigurationIsSentOnItsDataPoint()
        {
            string configuration = "{\"" + SysApId + "\":{\"connectionState\":true,\"sysapName\":\"SysAP\",\"floorplan\":{\"floors\":{}},"
                + "\"devices\":{\"ABB700D12345\":{\"displayName\":\"Lamp\",\"unresponsive\":false,\"channels\":{\"ch0000\":{\"displayName\":\"Light\","
                + "\"functionID\":\"7\",\"outputs\":{\"odp0000\":{\"pairingID\":256,\"value\":\"1\"}}}}}}}}";
            using (HttpPeer sysAp = new HttpPeer((method, path, body) =>
                path == "/fhapi/v1/api/rest/configuration" ? HttpPeer.Answer(200, configuration) : HttpPeer.Answer(404, "")))
            {
                FreeAtHomeChannelList channels = new FreeAtHomeChannelList();
                channels.AddCandidate(Entry(1, -1, ChannelType.System, SysApId));
                channels.AddCandidate(Entry(2, 1, ChannelType.Device, "ABB700D12345"));
                channels.AddCandidate(Entry(3, 2, ChannelType.Function, "ch0000"));
                FreeAtHomeChannel output = Entry(4, 3, ChannelType.Output, "odp0000");
                output.UseAsDatapoint = true;
                output.HierarchicalName = "lamp#info";
                channels.AddCandidate(output);

                RecordingFacade facade = new RecordingFacade();
                ManualResetEvent valueSent = new ManualResetEvent(false);
                facade.ValueSent += (name, value) => { if (name == "lamp#info") valueSent.Set(); };
                FreeAtHomeComponent freeAtHome = ComponentRun.Start(new FreeAtHomeComponent(), facade, configure: c =>
                {
                    ComponentRun.Set(c, "Connection", new ConnectionConfig { Server = "127.0.0.1:" + sysAp.Port, User = "installer", Password = "secret", Timeout = 20 });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "CyclicPollingIntervall", 0);
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    freeAtHome.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(valueSent.WaitOne(30000), Is.True, "output value sent");
                    Assert.That(facade.SentOn("lamp#info")[0], Is.EqualTo("1"));
                }
                finally
                {
                    ComponentRun.Stop(freeAtHome);
                }
            }
        }
    }
}
