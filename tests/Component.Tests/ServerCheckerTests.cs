using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ServerChecker;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.ServerChecker;

namespace Component.Tests
{
    /// <summary>
    /// The server checker as the runtime drives it: servers configured in the editor, the driver
    /// switched on, each server checked and its result sent on the channel's outputs.
    /// </summary>
    [TestFixture]
    public class ServerCheckerTests
    {
        [Test]
        public void TcpCheckReportsAListeningServerUpAndAClosedPortDown()
        {
            TcpListener open = new TcpListener(IPAddress.Loopback, 0);
            open.Start();
            TcpListener closedListener = new TcpListener(IPAddress.Loopback, 0);
            closedListener.Start();
            int closedPort = ((IPEndPoint)closedListener.LocalEndpoint).Port;
            closedListener.Stop();

            RecordingFacade facade = new RecordingFacade();
            Semaphore results = new Semaphore(0, 10);
            facade.ValueSent += (name, value) => { if (name.EndsWith(".SpNameSuffixNextCheck")) results.Release(); };
            ServerCheckerChannelList channels = new ServerCheckerChannelList();
            channels.Add("1", new ServerCheckerChannel { ID = 1, Name = "Up", Address = "127.0.0.1", Port = ((IPEndPoint)open.LocalEndpoint).Port, ConnectionType = ConnectionType.Tcp, Timeout = 2 });
            channels.Add("2", new ServerCheckerChannel { ID = 2, Name = "Down", Address = "127.0.0.1", Port = closedPort, ConnectionType = ConnectionType.Tcp, Timeout = 2 });
            ServerCheckerComponent checker = ComponentRun.Start(new ServerCheckerComponent(), facade,
                configure: c =>
                {
                    c.SetValue("Channels", channels);
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
            try
            {
                checker.SendValuesAfterAllComponentsAreTurnedOn();

                Assert.That(results.WaitOne(60000) && results.WaitOne(60000), Is.True, "both servers checked");
                Assert.That(((DataPointValue)facade.SentOn("Up.DynSpResult")[0]).ToBoolean(), Is.True);
                Assert.That(((DataPointValue)facade.SentOn("Down.DynSpResult")[0]).ToBoolean(), Is.False);
                Assert.That(facade.SentOn("Up.SpNameSuffixLastSeen").Count, Is.EqualTo(1));
                Assert.That(facade.SentOn("Down.SpNameSuffixLastSeen"), Is.Empty);
            }
            finally
            {
                ComponentRun.Stop(checker);
                open.Stop();
            }
        }
    }
}
