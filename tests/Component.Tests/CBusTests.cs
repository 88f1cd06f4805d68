using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.CBus;
using Sydefen.Definitions.CBus;

namespace Component.Tests
{
    /// <summary>
    /// The C-Bus component as the runtime drives it, connected to a C-Gate server on this machine
    /// (a small peer of the test with a command and an event port): a light switched on by its
    /// shared property becomes C-Gate's "on" command, a ramp reported on the event port reaches the
    /// light's dim level and on/off points.
    /// </summary>
    [TestFixture]
    public class CBusTests
    {
        /// <summary>
        /// C-Gate: the command port answers each line with "200 OK." and keeps the lines; the event
        /// port sends what the test writes.
        /// </summary>
        private sealed class CGatePeer : IDisposable
        {
            private readonly TcpListener _Commands = new TcpListener(IPAddress.Loopback, 0);
            private readonly TcpListener _Events = new TcpListener(IPAddress.Loopback, 0);
            private readonly ManualResetEvent _EventClient = new ManualResetEvent(false);
            private StreamWriter _EventWriter;
            public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();

            public CGatePeer()
            {
                _Commands.Start();
                _Events.Start();
                new Thread(ServeCommands) { IsBackground = true }.Start();
                new Thread(ServeEvents) { IsBackground = true }.Start();
            }

            public int CommandPort { get { return ((IPEndPoint)_Commands.LocalEndpoint).Port; } }

            public int EventPort { get { return ((IPEndPoint)_Events.LocalEndpoint).Port; } }

            private void ServeCommands()
            {
                try
                {
                    using (TcpClient client = _Commands.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true })
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            Lines.Add(line);
                            writer.WriteLine("200 OK.");
                        }
                    }
                }
                catch (Exception)
                {
                    // component closed the connection
                }
            }

            private void ServeEvents()
            {
                try
                {
                    TcpClient client = _Events.AcceptTcpClient();
                    _EventWriter = new StreamWriter(client.GetStream()) { AutoFlush = true };
                    _EventClient.Set();
                }
                catch (Exception)
                {
                    // listener stopped
                }
            }

            public void SendEvent(string line)
            {
                Assert.That(_EventClient.WaitOne(60000), Is.True, "the component connected to the event port");
                _EventWriter.WriteLine(line);
            }

            /// <summary>The first command line that starts with the text, within the time.</summary>
            public string WaitForLine(string start)
            {
                string line;
                DateTime deadline = DateTime.UtcNow.AddSeconds(60);
                while (DateTime.UtcNow < deadline && Lines.TryTake(out line, 20000))
                {
                    if (line.StartsWith(start))
                    {
                        return line;
                    }
                }
                return null;
            }

            public void Dispose()
            {
                _Commands.Stop();
                _Events.Stop();
            }
        }

        [Test]
        public void SwitchesALightAndTakesAReportedRamp()
        {
            using (CGatePeer cgate = new CGatePeer())
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore dimmed = new Semaphore(0, 1000);
                Semaphore switchedOn = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Hall#DIMM" && Convert.ToInt32(value) == 128)
                    {
                        dimmed.Release();
                    }
                    if (name == "Hall#ON/OFF" && true.Equals(value))
                    {
                        switchedOn.Release();
                    }
                };
                CBusComponent cbus = ComponentRun.Start(new CBusComponent(), facade, configure: c =>
                {
                    CBusChannelList channels = new CBusChannelList();
                    channels.Add("1", new CBusChannel
                    {
                        ID = 1, Name = "Hall", NetworkRoute = new byte[] { 254 }, ApplicationAddress = 56, GroupAddress = 1,
                        GroupType = GroupTypes.Lighting
                    });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "ConnectionSettings", new CBusConnectionSettings
                    {
                        Interface = ComTypes.Cgate, CGateServer = "127.0.0.1", CGateCommandPort = cgate.CommandPort, CGateEventPort = cgate.EventPort
                    });
                    c._Property_ProjectName = "HOME";
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    cbus.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(cgate.WaitForLine("project start"), Is.Not.Null, "the project is started on C-Gate");

                    ComponentRun.Receive(cbus, "Hall#ON/OFF", true);
                    Assert.That(cgate.WaitForLine("on "), Is.EqualTo("on 254/56/1"));

                    cgate.SendEvent("lighting ramp //HOME/254/56/1 128 0");
                    Assert.That(dimmed.WaitOne(60000), Is.True, "the reported level reached Hall#DIMM");
                    Assert.That(switchedOn.WaitOne(60000), Is.True, "a level above 0 reports the light on");
                }
                finally
                {
                    ComponentRun.Stop(cbus);
                }
            }
        }

        [Test]
        public void ARenamedNetworkVariableWithANewTagGetsAllItsPointsUnderTheNewName()
        {
            RecordingFacade net = new RecordingFacade();
            // The trimmer takes removed points off the net through the runtime's facade.
            Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = net;
            CBusComponent cbus = ComponentRun.Start(new CBusComponent(), net);
            try
            {
                CBusChannelList channels = new CBusChannelList();
                CBusChannel variable = new CBusChannel { ID = 1, Name = "Var", ApplicationAddress = 0xCA, GroupType = GroupTypes.NetworkVariable };
                variable.Tags.Add(1, "Low");
                channels.Add("1", variable);
                ComponentRun.Set(cbus, "Channels", channels);

                // The channel is renamed and gets a second tag in the same edit.
                CBusChannelList edited = new CBusChannelList();
                CBusChannel level = new CBusChannel { ID = 1, Name = "Level", ApplicationAddress = 0xCA, GroupType = GroupTypes.NetworkVariable };
                level.Tags.Add(1, "Low");
                level.Tags.Add(2, "High");
                edited.Add("1", level);
                ComponentRun.Set(cbus, "Channels", edited);

                Assert.That(cbus.SharedProperties.GetSharedPropertyByInternalName("Level#Tags_Low(1)"), Is.Not.Null);
                Assert.That(cbus.SharedProperties.GetSharedPropertyByInternalName("Level#Tags_High(2)"), Is.Not.Null);
                Assert.That(cbus.SharedProperties.GetSharedPropertyByInternalName("Var#Tags_Low(1)"), Is.Null);
                Assert.That(cbus.SharedProperties.GetSharedPropertyByInternalName("Var#SetNetworkVariable"), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(cbus);
                Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = null;
            }
        }
    }
}
