using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ModbusNew;
using Sydefen.Definitions.Modbus;

namespace Component.Tests
{
    /// <summary>
    /// The Modbus master as the runtime drives it: switched on against a Modbus TCP slave on this
    /// machine (a small peer that answers read holding registers and the register writes), a
    /// holding register read onto its shared property, a value received on a write channel's property
    /// written to its register.
    /// </summary>
    [TestFixture]
    public class ModbusNewTests
    {
        /// <summary>
        /// A Modbus TCP slave with 100 registers: functions 3 and 4 read them, 6 and 16 write.
        /// </summary>
        internal sealed class SlavePeer : IDisposable
        {
            private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly ushort[] Registers = new ushort[100];
            public readonly Semaphore Written = new Semaphore(0, 1000);

            public SlavePeer()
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
                            lock (Registers)
                            {
                                switch (pdu[0])
                                {
                                    case 3:
                                    case 4:
                                        answer.Add((byte)(count * 2));
                                        for (int i = 0; i < count; i++)
                                        {
                                            answer.Add((byte)(Registers[address + i] >> 8));
                                            answer.Add((byte)Registers[address + i]);
                                        }
                                        break;
                                    case 6:
                                        Registers[address] = (ushort)count;
                                        answer.AddRange(new[] { pdu[1], pdu[2], pdu[3], pdu[4] });
                                        break;
                                    case 16:
                                        for (int i = 0; i < count; i++)
                                        {
                                            Registers[address + i] = (ushort)((pdu[6 + 2 * i] << 8) | pdu[7 + 2 * i]);
                                        }
                                        answer.AddRange(new[] { pdu[1], pdu[2], pdu[3], pdu[4] });
                                        break;
                                    default:
                                        answer[0] |= 0x80;
                                        answer.Add(1);
                                        break;
                                }
                            }
                            byte[] frame = new byte[7 + answer.Count];
                            Array.Copy(header, frame, 4);
                            frame[4] = (byte)((answer.Count + 1) >> 8);
                            frame[5] = (byte)(answer.Count + 1);
                            frame[6] = header[6];
                            answer.CopyTo(frame, 7);
                            stream.Write(frame, 0, frame.Length);
                            if (pdu[0] == 6 || pdu[0] == 16)
                            {
                                Written.Release();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // master closed the connection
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
        public void ReadsARegisterAndWritesAReceivedValue()
        {
            using (SlavePeer slave = new SlavePeer())
            {
                slave.Registers[10] = 1234;
                RecordingFacade facade = new RecordingFacade();
                Semaphore read = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Temp" && Convert.ToString(value).Contains("1234"))
                    {
                        read.Release();
                    }
                };
                ModbusNewComponent modbus = ComponentRun.Start(new ModbusNewComponent(), facade, configure: c =>
                {
                    ModbusChannelList channels = new ModbusChannelList();
                    channels.Add("1", new ModbusChannel
                    {
                        ID = 1, Name = "Temp", DeviceID = 1, Address = 10, Count = 1,
                        Function = ModbusFunction.ReadHoldingRegisters, ValueType = ModbusValueTypes.MODBUS_UINT16_BA
                    });
                    channels.Add("2", new ModbusChannel
                    {
                        ID = 2, Name = "Setpoint", DeviceID = 1, Address = 11, Count = 1,
                        Function = ModbusFunction.WriteSingleRegister, ValueType = ModbusValueTypes.MODBUS_UINT16_BA
                    });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "Connection", new Connection { TcpUdp_IpAddress = "127.0.0.1", TcpUdp_Port = (ushort)slave.Port });
                    ComponentRun.Set(c, "OnlyReadConnectedObjects", false);
                    ComponentRun.Set(c, "TimeOut", 2000);
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    modbus.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(read.WaitOne(60000), Is.True, "register 10 read onto Temp");

                    ComponentRun.Receive(modbus, "Setpoint", 77.0);
                    Assert.That(slave.Written.WaitOne(60000), Is.True, "a write reached the slave");
                    lock (slave.Registers)
                    {
                        Assert.That(slave.Registers[11], Is.EqualTo(77));
                    }
                }
                finally
                {
                    ComponentRun.Stop(modbus);
                }
            }
        }
    }
}
