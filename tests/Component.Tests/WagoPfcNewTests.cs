using System;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.WagoPfcNew;
using Sydefen.Definitions.Modbus;

namespace Component.Tests
{
    /// <summary>
    /// The WAGO PFC component as the runtime drives it, against the Modbus TCP slave of
    /// ModbusNewTests on this machine: holding registers read onto the channels' points (a whole
    /// register, a bit of one), and a value received on a write channel written to its register.
    /// </summary>
    [TestFixture]
    public class WagoPfcNewTests
    {
        [Test]
        public void ReadsHoldingRegistersAndWritesAReceivedValue()
        {
            using (ModbusNewTests.SlavePeer slave = new ModbusNewTests.SlavePeer())
            {
                slave.Registers[10] = 1234;
                slave.Registers[12] = 0x0004;
                RecordingFacade facade = new RecordingFacade();
                Semaphore readBlock = new Semaphore(0, 1000);
                Semaphore readBit = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Level" && Convert.ToString(value).Contains("1234"))
                        readBlock.Release();
                    if (name == "Alarm.2" && Convert.ToString(value) == "True")
                        readBit.Release();
                };
                WagoPfcNewComponent wago = ComponentRun.Start(new WagoPfcNewComponent(), facade, configure: c =>
                {
                    ModbusChannelList channels = new ModbusChannelList();
                    channels.Add("1", new ModbusChannel
                    {
                        ID = 1, Name = "Level", Address = 10, Count = 1,
                        Function = ModbusFunction.Read_Holding_Registers, ValueType = ModbusValueTypes.MODBUS_UINT16_BA
                    });
                    channels.Add("2", new ModbusChannel
                    {
                        ID = 2, Name = "Alarm", Address = 12, Count = 1,
                        Function = ModbusFunction.ReadHoldingRegistersAsSingle, ValueType = ModbusValueTypes.MODBUS_UINT16_BA
                    });
                    channels.Add("3", new ModbusChannel
                    {
                        ID = 3, Name = "Setpoint", Address = 11, Count = 1,
                        Function = ModbusFunction.Write_Single_Register, ValueType = ModbusValueTypes.MODBUS_UINT16_BA
                    });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "Connection", new Connection { ConnectionType = ConnectionTypes.TCP, TcpUdp_IpAddress = "127.0.0.1", TcpUdp_Port = (ushort)slave.Port });
                    ComponentRun.Set(c, "OnlyReadConnectedObjects", false);
                    ComponentRun.Set(c, "TimeOut", 2000);
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    wago.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(readBlock.WaitOne(15000), Is.True, "register 10 read onto Level");
                    Assert.That(readBit.WaitOne(15000), Is.True, "bit 2 of register 12 read onto Alarm.2");

                    ComponentRun.Receive(wago, "Setpoint", 77.0);
                    Assert.That(slave.Written.WaitOne(15000), Is.True, "a write reached the slave");
                    lock (slave.Registers)
                    {
                        Assert.That(slave.Registers[11], Is.EqualTo(77));
                    }
                }
                finally
                {
                    ComponentRun.Stop(wago);
                }
            }
        }
    }
}
