using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.DataPackets.ServerConsole;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.Settings;
using Sydefen.WcfService.ServiceContracts;
using SydeFenServerConsole;

namespace Server.Tests
{
    /// <summary>
    /// A client of the server's communication service (net.tcp, duplex): registered with the
    /// running solution, it gets the values the components send to their views.
    /// </summary>
    [TestFixture]
    public class CommunicationServiceTests
    {
        /// <summary>
        /// The client's side of the callback contract: counts the data packets that arrive.
        /// </summary>
        [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
        public class ClientCallback : IDeliverValueToClientCallback
        {
            public readonly List<SydefenDataPacket> Packets = new List<SydefenDataPacket>();
            public readonly Semaphore Arrived = new Semaphore(0, int.MaxValue);

            public void SendDataListToView(List<SydefenDataPacket> value)
            {
                foreach (SydefenDataPacket packet in value)
                {
                    SendDataToView(packet);
                }
            }

            public void SendDataToView(SydefenDataPacket value)
            {
                lock (Packets)
                {
                    Packets.Add(value);
                }
                Arrived.Release();
            }

            public void SendCommandListToView(List<SydefenCommandPacket> value) { }
            public void SendCommandToView(SydefenCommandPacket cmd) { }
            public void SendCommandToSingleView(SydefenCommandPacket cmd) { }
            public void SendDataToSingleView(SydefenDataPacket value) { SendDataToView(value); }
            public void SendMessageToConsole(ConsoleMessagePacket value) { }
        }

        private string _Folder;
        private ServerRuntime _Runtime;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "ServerWcfTests_" + Guid.NewGuid().ToString("N"));
            _Runtime = new ServerRuntime();
            ServerRuntime.ReadSettings(_Folder + ".config");
        }

        [TearDown]
        public void TearDown()
        {
            _Runtime.Stop();
            File.Delete(_Folder + ".config");
            try
            {
                Directory.Delete(_Folder, true);
            }
            catch (IOException)
            {
            }
        }

        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Test]
        public void RegisteredClientGetsTheTextTheComponentReceivesFromItsNet()
        {
            PPCID textEditID = ServerStartTests.SaveSolutionWithTextEdit(_Folder);
            int port = FreePort();
            ServerConfigSettingsManager.Singleton.SetConfigValue("Startup/ServerPort", port.ToString());
            ServerConfigSettingsManager.Singleton.SetConfigValue("Startup/ServerWebsocketPortOpen", false);
            ServerConfigSettingsManager.Singleton.SetConfigValue("Startup/ServerDownloadPort", FreePort().ToString());
            ServerConfigSettingsManager.Singleton.SetConfigValue("Startup/ServerRestPortOpen", false);
            Assert.That(_Runtime.Start(_Folder, true), Is.True);

            // The client runs on a thread of its own: Mono's WCF leaves an ambient transaction on
            // the thread that uses it, in which the next start's runtime database would enlist.
            ClientCallback callback = new ClientCallback();
            DuplexChannelFactory<ISydefenServerCommunicationService> factory = null;
            ISydefenServerCommunicationService server = null;
            int clients = 0;
            SolutionID solutionID = ComponentModelFacade.Singleton.GetSolutionID();
            RunOnOwnThread(() =>
            {
                factory = new DuplexChannelFactory<ISydefenServerCommunicationService>(
                    new InstanceContext(callback), new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://127.0.0.1:" + port + "/Sydefen.Services"));
                server = factory.CreateChannel();
                using (new OperationContextScope((IContextChannel)server))
                {
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("UserId", "ns", 7));
                    server.RegisterClient(solutionID, ServerStartTests.Project, "test");
                }
                clients = server.GetClientList().Count;
            });
            try
            {
                Assert.That(clients, Is.EqualTo(1));

                ComponentModelFacade.Singleton.GetComponent(textEditID).SharedProperties.GetSharedPropertyByInternalName("Text").ReceiveValue("from the net", DateTime.Now);

                TextEditTCDP text = null;
                while (text == null && callback.Arrived.WaitOne(10000))
                {
                    lock (callback.Packets)
                    {
                        text = callback.Packets.OfType<TextEditTCDP>().FirstOrDefault(p => p.ID == textEditID);
                    }
                }
                Assert.That(text, Is.Not.Null);
                Assert.That(text.Text, Is.EqualTo("from the net"));
            }
            finally
            {
                RunOnOwnThread(() =>
                {
                    if (server != null)
                    {
                        ((ICommunicationObject)server).Abort();
                    }
                    factory.Abort();
                });
            }
        }

        internal static void RunOnOwnThread(Action action)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.Start();
            thread.Join();
            if (error != null)
            {
                throw error;
            }
        }
    }
}
