using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.M2M;
using Sydefen.Definitions.M2M;
using Sydefen.Definitions.Modbus;

namespace Component.Tests
{
    /// <summary>
    /// The M2M energy meter component as the runtime drives it, reading a meter that a Modbus TCP
    /// slave on this machine (a small peer of the test) stands for: the meter's registers (two
    /// per value, high word first) reach the value points, unsigned and signed as the register map
    /// types them.
    /// </summary>
    [TestFixture]
    public class M2MTests
    {
        /// <summary>
        /// A Modbus TCP slave whose holding registers answer function 3.
        /// </summary>
        internal sealed class MeterPeer : IDisposable
        {
            private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly ushort[] Registers = new ushort[65536];

            public MeterPeer()
            {
                _Listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port { get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; } }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = _Listener.AcceptTcpClient();
                        new Thread(() => Answer(client)) { IsBackground = true }.Start();
                    }
                }
                catch (Exception)
                {
                    // listener stopped
                }
            }

            private void Answer(TcpClient client)
            {
                try
                {
                    using (client)
                    using (NetworkStream stream = client.GetStream())
                    {
                        while (true)
                        {
                            byte[] header = Read(stream, 7);
                            int length = (header[4] << 8) | header[5];
                            byte[] pdu = Read(stream, length - 1);
                            int address = (pdu[1] << 8) | pdu[2];
                            int count = (pdu[3] << 8) | pdu[4];
                            List<byte> answer = new List<byte> { pdu[0] };
                            if (pdu[0] == 3)
                            {
                                answer.Add((byte)(count * 2));
                                for (int i = 0; i < count; i++)
                                {
                                    answer.Add((byte)(Registers[address + i] >> 8));
                                    answer.Add((byte)Registers[address + i]);
                                }
                            }
                            else
                            {
                                answer[0] |= 0x80;
                                answer.Add(1);
                            }
                            byte[] frame = new byte[7 + answer.Count];
                            Array.Copy(header, frame, 4);
                            frame[4] = (byte)((answer.Count + 1) >> 8);
                            frame[5] = (byte)(answer.Count + 1);
                            frame[6] = header[6];
                            answer.CopyTo(frame, 7);
                            stream.Write(frame, 0, frame.Length);
                        }
                    }
                }
                catch (Exception)
                {
                    // the component closed the connection
                }
            }

            private static byte[] Read(NetworkStream stream, int count)
            {
                byte[] buffer = new byte[count];
                int read = 0;
                while (read < count)
                {
                    int n = stream.Read(buffer, read, count - read);
                    if (n <= 0)
                    {
                        throw new SocketException();
                    }
                    read += n;
                }
                return buffer;
            }

            public void Dispose()
            {
                _Listener.Stop();
            }
        }

        [Test]
        public void ReadsTheMetersValuesOntoItsPoints()
        {
            using (MeterPeer meter = new MeterPeer())
            {
                // system voltage 230000 (unsigned), power factor L1 -850 (signed)
                meter.Registers[4096] = 0x0003;
                meter.Registers[4097] = 0x8270;
                meter.Registers[4120] = 0xFFFF;
                meter.Registers[4121] = 0xFCAE;
                RecordingFacade facade = new RecordingFacade();
                Semaphore voltage = new Semaphore(0, 1000);
                Semaphore powerFactor = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Meter" + M2MNamesEntry.CHANNEL_1_3PHASE_SYSTEM_VOLTAGE && value is uint && (uint)value == 230000)
                    {
                        voltage.Release();
                    }
                    if (name == "Meter" + M2MNamesEntry.CHANNEL_13_POWER_FACTOR_L1 && value is int && (int)value == -850)
                    {
                        powerFactor.Release();
                    }
                };
                M2MComponent m2m = ComponentRun.Start(new M2MComponent(), facade, configure: c =>
                {
                    M2MChannelList channels = new M2MChannelList();
                    channels.Add("1", new M2MChannel { ID = 1, Name = "Meter", DeviceID = 1 });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "Connection", new Connection { ConnectionType = ConnectionTypes.TCPUDP, TcpUdp_IpAddress = "127.0.0.1", TcpUdp_Port = (ushort)meter.Port });
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    m2m.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(voltage.WaitOne(30000), Is.True, "the system voltage reached its point");
                    Assert.That(powerFactor.WaitOne(30000), Is.True, "the signed power factor reached its point");
                }
                finally
                {
                    ComponentRun.Stop(m2m);
                }
            }
        }

        [Test]
        public void ANewReadDelayTakesEffectWhileTheDriverRuns()
        {
            using (MeterPeer meter = new MeterPeer())
            {
                meter.Registers[4097] = 1;
                RecordingFacade facade = new RecordingFacade();
                Semaphore first = new Semaphore(0, 1000);
                Semaphore second = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Meter" + M2MNamesEntry.CHANNEL_1_3PHASE_SYSTEM_VOLTAGE && value is uint)
                    {
                        ((uint)value == 1 ? first : second).Release();
                    }
                };
                M2MComponent m2m = ComponentRun.Start(new M2MComponent(), facade, configure: c =>
                {
                    M2MChannelList channels = new M2MChannelList();
                    channels.Add("1", new M2MChannel { ID = 1, Name = "Meter", DeviceID = 1 });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "Connection", new Connection { ConnectionType = ConnectionTypes.TCPUDP, TcpUdp_IpAddress = "127.0.0.1", TcpUdp_Port = (ushort)meter.Port });
                    ComponentRun.Set(c, "UpdateInterval", 600);
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    m2m.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(first.WaitOne(30000), Is.True, "first read");
                    meter.Registers[4097] = 2;

                    ComponentRun.Receive(m2m, "ReadDelay", (ushort)1);

                    Assert.That(second.WaitOne(30000), Is.True, "read again after the new delay of 1 s");
                }
                finally
                {
                    ComponentRun.Stop(m2m);
                }
            }
        }
    }
}
