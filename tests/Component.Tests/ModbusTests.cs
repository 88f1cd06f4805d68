using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Modbus;
using Sydefen.Definitions.Modbus;

namespace Component.Tests
{
    /// <summary>
    /// The serial Modbus master as the runtime drives it. Mono opens no pseudo-terminal as a serial
    /// port (setting its DTR fails), so the master's RTU frames go over TCP to a slave on this
    /// machine: the same RTU master and framing (slave id, function, data, CRC-16) the serial line
    /// carries, only the connection is TCP.
    /// </summary>
    [TestFixture]
    public class ModbusTests
    {
        /// <summary>
        /// The component with its connection turned from the serial port to RTU over TCP.
        /// </summary>
        private class RtuOverTcpModbusComponent : ModbusComponent
        {
            public int Port;

            protected override Connection GetConnection()
            {
                Connection connection = base.GetConnection();
                connection.ConnectionType = ConnectionTypes.TCPUDP;
                connection.IpMode = ModbusModesAll.RTUOVERTCP;
                connection.TcpUdp_IpAddress = "127.0.0.1";
                connection.TcpUdp_Port = (ushort)Port;
                return connection;
            }
        }

        /// <summary>
        /// A Modbus RTU slave (id 1) with 100 registers on a TCP listener: functions 3 and 4 read
        /// them, 6 and 16 write.
        /// </summary>
        private sealed class RtuSlavePeer : IDisposable
        {
            private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly ushort[] Registers = new ushort[100];
            public readonly Semaphore Written = new Semaphore(0, 1000);

            public RtuSlavePeer()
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
                            List<byte> request = new List<byte>(Read(stream, 7));
                            request.AddRange(Read(stream, request[1] == 16 ? request[6] + 2 : 1));
                            if (Crc(request, request.Count - 2) != (request[request.Count - 2] | (request[request.Count - 1] << 8)))
                            {
                                throw new InvalidOperationException("request CRC");   // no answer to a bad frame
                            }
                            int address = (request[2] << 8) | request[3];
                            int count = (request[4] << 8) | request[5];
                            List<byte> answer = new List<byte> { request[0], request[1] };
                            lock (Registers)
                            {
                                switch (request[1])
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
                                        answer.AddRange(request.GetRange(2, 4));
                                        break;
                                    case 16:
                                        for (int i = 0; i < count; i++)
                                        {
                                            Registers[address + i] = (ushort)((request[7 + 2 * i] << 8) | request[8 + 2 * i]);
                                        }
                                        answer.AddRange(request.GetRange(2, 4));
                                        break;
                                    default:
                                        answer[1] |= 0x80;
                                        answer.Add(1);
                                        break;
                                }
                            }
                            int crc = Crc(answer, answer.Count);
                            answer.Add((byte)crc);
                            answer.Add((byte)(crc >> 8));
                            stream.Write(answer.ToArray(), 0, answer.Count);
                            if (request[1] == 6 || request[1] == 16)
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

            /// <summary>
            /// CRC-16/MODBUS (polynomial 0xA001 reflected, start 0xFFFF).
            /// </summary>
            private static int Crc(List<byte> data, int length)
            {
                int crc = 0xFFFF;
                for (int i = 0; i < length; i++)
                {
                    crc ^= data[i];
                    for (int bit = 0; bit < 8; bit++)
                    {
                        crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                    }
                }
                return crc;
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
        public void ReadsARegisterAndWritesAReceivedValueInRtuFrames()
        {
            using (RtuSlavePeer slave = new RtuSlavePeer())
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
                ModbusComponent modbus = ComponentRun.Start(new RtuOverTcpModbusComponent { Port = slave.Port }, facade, configure: c =>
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
                    ComponentRun.Set(c, "OnlyReadConnectedObjects", false);
                    ComponentRun.Set(c, "TimeOut", 2000);
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    modbus.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(read.WaitOne(15000), Is.True, "register 10 read onto Temp");

                    ComponentRun.Receive(modbus, "Setpoint", 77.0);
                    Assert.That(slave.Written.WaitOne(15000), Is.True, "a write reached the slave");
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
