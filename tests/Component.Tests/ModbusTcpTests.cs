using System;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ModbusTcp;
using Sydefen.Definitions.Modbus;

namespace Component.Tests
{
    /// <summary>
    /// The Modbus TCP component (on the WSMBT control) as the runtime drives it, against the Modbus
    /// TCP slave of ModbusNewTests on this machine: its holding registers read in one block onto
    /// the channels' points (a 32-bit value from two registers in their order), and a value
    /// received on a write channel written to its register.
    /// </summary>
    [TestFixture]
    public class ModbusTcpTests
    {
        [Test]
        public void ReadsABlockOfRegistersAndWritesAReceivedValue()
        {
            using (ModbusNewTests.SlavePeer slave = new ModbusNewTests.SlavePeer())
            {
                slave.Registers[20] = 321;
                slave.Registers[21] = 0x0001;
                slave.Registers[22] = 0x86A0;
                RecordingFacade facade = new RecordingFacade();
                Semaphore readWord = new Semaphore(0, 1000);
                Semaphore readLong = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Level" && Convert.ToString(value).Contains("321"))
                        readWord.Release();
                    if (name == "Counter" && Convert.ToString(value).Contains("100000"))
                        readLong.Release();
                };
                ModbusTcpComponent modbus = ComponentRun.Start(new ModbusTcpComponent(), facade, configure: c =>
                {
                    ModbusChannelList channels = new ModbusChannelList();
                    channels.Add("1", new ModbusChannel
                    {
                        ID = 1, Name = "Level", DeviceID = 1, Address = 20, Count = 1,
                        Function = ModbusFunction.HOLD, ValueType = ModbusValueTypes.VT_UINTEGER_16BIT
                    });
                    channels.Add("2", new ModbusChannel
                    {
                        ID = 2, Name = "Counter", DeviceID = 1, Address = 21, Count = 1,
                        Function = ModbusFunction.HOLD, ValueType = ModbusValueTypes.VT_UINTEGER_32BIT_ABCD
                    });
                    channels.Add("3", new ModbusChannel
                    {
                        ID = 3, Name = "Setpoint", DeviceID = 1, Address = 30, Count = 1,
                        Function = ModbusFunction.SINGLE_REGISTER, ValueType = ModbusValueTypes.VT_UINTEGER_16BIT
                    });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "IPAddress", "127.0.0.1");
                    ComponentRun.Set(c, "Port", slave.Port);
                    ComponentRun.Set(c, "OnlyReadConnectedObjects", false);
                    ComponentRun.Set(c, "TimeOut", 2000);
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    modbus.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(readWord.WaitOne(15000), Is.True, "register 20 read onto Level");
                    Assert.That(readLong.WaitOne(15000), Is.True, "registers 21 and 22 read onto Counter as 0x000186A0");

                    ComponentRun.Receive(modbus, "Setpoint", 77.0);
                    Assert.That(slave.Written.WaitOne(15000), Is.True, "a write reached the slave");
                    lock (slave.Registers)
                    {
                        Assert.That(slave.Registers[30], Is.EqualTo(77));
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
