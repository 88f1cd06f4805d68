using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.IEC60870Server;
using Sydefen.Definitions.IEC60870Server;

namespace Component.Tests
{
    /// <summary>
    /// The IEC 60870-5-104 outstation as the runtime drives it: switched on on a loopback port, a
    /// measured value received on its channel's shared property answers a master's station
    /// interrogation, and a master's single command reaches the command channel's shared property.
    /// The master is a small client of this test that speaks the APCI frames.
    /// </summary>
    [TestFixture]
    public class IEC60870ServerTests
    {
        /// <summary>
        /// A 104 master: STARTDT, I-frames with send and receive numbers, the ASDUs it receives
        /// (U- and S-frames are skipped).
        /// </summary>
        private sealed class Master : IDisposable
        {
            private readonly TcpClient _Client;
            private readonly NetworkStream _Stream;
            private int _Sent;
            private int _Received;

            public Master(int port)
            {
                DateTime until = DateTime.Now.AddSeconds(20);
                while (true)
                {
                    try
                    {
                        _Client = new TcpClient();
                        _Client.Connect(IPAddress.Loopback, port);
                        break;
                    }
                    catch (SocketException)
                    {
                        _Client.Close();
                        if (DateTime.Now > until)
                        {
                            throw;
                        }
                        Thread.Sleep(100);
                    }
                }
                _Client.ReceiveTimeout = 10000;
                _Stream = _Client.GetStream();
            }

            public void StartDataTransfer()
            {
                _Stream.Write(new byte[] { 0x68, 0x04, 0x07, 0x00, 0x00, 0x00 }, 0, 6);
            }

            public void SendAsdu(params byte[] asdu)
            {
                byte[] frame = new byte[6 + asdu.Length];
                frame[0] = 0x68;
                frame[1] = (byte)(4 + asdu.Length);
                frame[2] = (byte)(_Sent << 1);
                frame[3] = (byte)(_Sent >> 7);
                frame[4] = (byte)(_Received << 1);
                frame[5] = (byte)(_Received >> 7);
                Array.Copy(asdu, 0, frame, 6, asdu.Length);
                _Sent++;
                _Stream.Write(frame, 0, frame.Length);
            }

            /// <summary>The next ASDU the outstation sends.</summary>
            public byte[] ReceiveAsdu()
            {
                while (true)
                {
                    byte[] header = Read(2);
                    byte[] body = Read(header[1]);
                    if ((body[0] & 0x01) == 0)
                    {
                        _Received++;
                        byte[] asdu = new byte[body.Length - 4];
                        Array.Copy(body, 4, asdu, 0, asdu.Length);
                        return asdu;
                    }
                }
            }

            private byte[] Read(int count)
            {
                byte[] buffer = new byte[count];
                int read = 0;
                while (read < count)
                {
                    int n = _Stream.Read(buffer, read, count - read);
                    if (n <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    read += n;
                }
                return buffer;
            }

            public void Dispose()
            {
                _Client.Close();
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Test]
        public void AnswersAnInterrogationAndPassesOnACommand()
        {
            int port = FreePort();
            RecordingFacade facade = new RecordingFacade();
            Semaphore switched = new Semaphore(0, 1000);
            facade.ValueSent += (name, value) =>
            {
                if (name == "Switch_Value" && true.Equals(value))
                {
                    switched.Release();
                }
            };
            IEC60870ServerComponent server = ComponentRun.Start(new IEC60870ServerComponent(), facade, configure: c =>
            {
                ChannelList channels = new ChannelList();
                channels.Add("1", new Channel { ID = 1, Name = "Temp", IOA = 100, TypeId = TypeID.M_ME_NC_1 });
                channels.Add("2", new Channel { ID = 2, Name = "Switch", IOA = 200, TypeId = TypeID.C_SC_NA_1 });
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "Connection", new Connection { Subtype = IEC60870SubType.Slave104, st104_LocalIp = "127.0.0.1", st104_Port = port, CommonAddress = 1 });
                ComponentRun.Set(c, "DriverOnOff", true);
            });
            try
            {
                server.SendValuesAfterAllComponentsAreTurnedOn();
                ComponentRun.Receive(server, "Temp_Value", 21.5);

                using (Master master = new Master(port))
                {
                    master.StartDataTransfer();
                    // station interrogation: C_IC_NA_1, activation, common address 1, QOI 20
                    master.SendAsdu(100, 0x01, 6, 0, 1, 0, 0, 0, 0, 20);

                    float? temp = null;
                    List<int> causes = new List<int>();
                    while (!causes.Contains(10))
                    {
                        byte[] asdu = master.ReceiveAsdu();
                        if (asdu[0] == 100)
                        {
                            causes.Add(asdu[2] & 0x3F);
                        }
                        else if (asdu[0] == 13 && (asdu[2] & 0x3F) == 20)
                        {
                            // IOA 100 (3 bytes), short float, quality
                            Assert.That(asdu[6] | asdu[7] << 8 | asdu[8] << 16, Is.EqualTo(100));
                            temp = BitConverter.ToSingle(asdu, 9);
                        }
                    }
                    Assert.That(causes, Is.EqualTo(new[] { 7, 10 }), "confirmation, then termination");
                    Assert.That(temp, Is.EqualTo(21.5f), "the measured value answers the interrogation");

                    // single command ON on IOA 200
                    master.SendAsdu(45, 0x01, 6, 0, 1, 0, 200, 0, 0, 0x01);
                    Assert.That(switched.WaitOne(60000), Is.True, "the command reached Switch_Value");
                }
            }
            finally
            {
                ComponentRun.Stop(server);
            }
        }

        private static IEC60870ServerComponent StartServer(int port, Channel channel)
        {
            return ComponentRun.Start(new IEC60870ServerComponent(), new RecordingFacade(), configure: c =>
            {
                ChannelList channels = new ChannelList();
                channels.Add("1", channel);
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "Connection", new Connection { Subtype = IEC60870SubType.Slave104, st104_LocalIp = "127.0.0.1", st104_Port = port, CommonAddress = 1 });
                ComponentRun.Set(c, "DriverOnOff", true);
            });
        }

        /// <summary>The next ASDU of the given type and cause (the P/N bit is left in place).</summary>
        private static byte[] ReceiveAsdu(Master master, byte type, int cause)
        {
            while (true)
            {
                byte[] asdu = master.ReceiveAsdu();
                if (asdu[0] == type && (asdu[2] & 0x3F) == cause)
                {
                    return asdu;
                }
            }
        }

        [Test]
        public void AStepCommandIsConfirmedPositively()
        {
            int port = FreePort();
            IEC60870ServerComponent server = StartServer(port, new Channel { ID = 1, Name = "Step", IOA = 300, TypeId = TypeID.C_RC_NA_1 });
            try
            {
                server.SendValuesAfterAllComponentsAreTurnedOn();
                using (Master master = new Master(port))
                {
                    master.StartDataTransfer();
                    // step command HIGHER on IOA 300
                    master.SendAsdu(47, 0x01, 6, 0, 1, 0, 0x2C, 0x01, 0, 0x02);
                    byte[] confirmation = ReceiveAsdu(master, 47, 7);
                    Assert.That(confirmation[2] & 0x40, Is.EqualTo(0), "the confirmation is positive");
                }
            }
            finally
            {
                ComponentRun.Stop(server);
            }
        }

        [Test]
        public void APositiveTerminationFromTheSystemReachesTheMasterAsPositive()
        {
            int port = FreePort();
            IEC60870ServerComponent server = StartServer(port, new Channel { ID = 1, Name = "Switch", IOA = 200, TypeId = TypeID.C_SC_NA_1, AutoTermination = false });
            try
            {
                server.SendValuesAfterAllComponentsAreTurnedOn();
                using (Master master = new Master(port))
                {
                    master.StartDataTransfer();
                    // single command ON on IOA 200
                    master.SendAsdu(45, 0x01, 6, 0, 1, 0, 200, 0, 0, 0x01);
                    ReceiveAsdu(master, 45, 7);
                    ComponentRun.Receive(server, "Switch_SpNameSuffixTermination", true);
                    byte[] termination = ReceiveAsdu(master, 45, 10);
                    Assert.That(termination[2] & 0x40, Is.EqualTo(0), "the termination is positive");
                }
            }
            finally
            {
                ComponentRun.Stop(server);
            }
        }
    }
}
