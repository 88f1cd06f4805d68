using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.LightwareMx2;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.LightwareMx2;

namespace Component.Tests
{
    /// <summary>
    /// The Lightware matrix switcher component as the runtime drives it, talking the classic
    /// ASCII protocol (LW2) over TCP to a switcher on this machine: the routing the switcher
    /// reports goes out on the output states, a routing datapoint sends the switch command.
    /// </summary>
    [TestFixture]
    public class LightwareMx2Tests
    {
        /// <summary>
        /// A two by two switcher: answers the serial number and the routing of all outputs
        /// (output 1 shows input 2, output 2 input 1, muted), records the other commands.
        /// </summary>
        private sealed class Switcher : IDisposable
        {
            private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<string> Commands = new List<string>();

            public Switcher()
            {
                _Listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port
            {
                get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; }
            }

            private void Serve()
            {
                try
                {
                    using (TcpClient client = _Listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                    using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line == "{S}")
                                writer.WriteLine("SN 4711");
                            else if (line == "{VC}")
                                writer.WriteLine("(ALL 02 M01 )");
                            else
                                lock (Commands) Commands.Add(line);
                        }
                    }
                }
                catch (Exception)
                {
                    // Closed.
                }
            }

            public void Dispose()
            {
                _Listener.Stop();
            }
        }

        [Test]
        public void ReportedRoutingIsSentAndARoutingDatapointSwitches()
        {
            using (Switcher switcher = new Switcher())
            {
                RecordingFacade facade = new RecordingFacade();
                LightwareMx2Component matrix = new LightwareMx2Component();
                matrix.ID = new PPCID(1, 2, 10);
                matrix.CommunicationFacade = facade;
                matrix.RTValueStore = new MemoryRTValueStore();
                matrix.InitStaticProperties();
                matrix._Property_Server = "127.0.0.1";
                matrix._Property_Port = switcher.Port;
                matrix._Property_NumberOfInputs = 2;
                matrix._Property_NumberOfOutputs = 2;
                matrix._Property_DriverOnOff = true;
                matrix._Property_Protocol = Protocol.ClassicAsciiOverTcp;
                matrix.InitDynamicProperties();
                matrix.AfterLoad();
                matrix.TurnOn();
                matrix.SendValuesAfterAllComponentsAreTurnedOn();
                try
                {
                    Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("DriverState").Contains(true)), Is.True);
                    Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn(HelperFunctions.GetOutputCentricStateSpName(2, null, "<MuteState>", false)).Count > 0), Is.True);
                    Assert.That(facade.SentOn(HelperFunctions.GetOutputCentricStateSpName(1, -1, null, false)), Is.EqualTo(new object[] { 2 }));
                    Assert.That(facade.SentOn(HelperFunctions.GetOutputCentricStateSpName(2, 1, null, false)), Is.EqualTo(new object[] { true }));
                    Assert.That(facade.SentOn(HelperFunctions.GetOutputCentricStateSpName(2, null, "<MuteState>", false)), Is.EqualTo(new object[] { true }));

                    matrix.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricSpName(2, 2, null, false)).ReceiveValue(true, DateTime.Now);

                    Assert.That(HttpListenerTests.WaitFor(() => { lock (switcher.Commands) return switcher.Commands.Contains("{02@02}"); }), Is.True);
                }
                finally
                {
                    matrix.TurnOff();
                    matrix.Dispose();
                }
            }
        }

        [Test]
        public void ARoutingTriggerBeforeTheDriverIsStartedIsRefused()
        {
            LightwareMx2Component matrix = new LightwareMx2Component();
            matrix.ID = new PPCID(1, 2, 11);
            matrix.CommunicationFacade = new RecordingFacade();
            matrix.RTValueStore = new MemoryRTValueStore();
            matrix.InitStaticProperties();
            matrix._Property_NumberOfInputs = 2;
            matrix._Property_NumberOfOutputs = 2;
            matrix._Property_DriverOnOff = true;
            matrix.InitDynamicProperties();
            matrix.AfterLoad();
            matrix.TurnOn();
            try
            {
                // The driver is started after all components are on; a trigger may come first.
                Assert.That(() => matrix.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricSpName(2, 2, null, false)).ReceiveValue(true, DateTime.Now), Throws.Nothing);
            }
            finally
            {
                matrix.TurnOff();
                matrix.Dispose();
            }
        }
    }
}
