using System;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.WagoPfc;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.WagoPfc;

namespace Component.Tests
{
    /// <summary>
    /// The WAGO PFC component (first version) as the runtime drives it, against the Modbus TCP
    /// slave of ModbusNewTests on this machine as a PFC200: the controller's input registers read
    /// as one area onto the channels' points by their addresses, and a value received on a
    /// channel written to its register.
    /// </summary>
    [TestFixture]
    public class WagoPfcTests
    {
        private static PPCID GetID()
        {
            return new PPCID(1, 2, 3);
        }

        private static string Bit(int bit)
        {
            return Sydefen.Definitions.WagoPfc.HelperFunctions.GetBitAccessChannelName("Status", bit);
        }

        private static WagoPfcChannelList Edited(Sydefen.Definitions.WagoPfc.DataType dataType)
        {
            WagoPfcChannelList channels = new WagoPfcChannelList();
            channels.Add("1", new WagoPfcChannel { ID = 1, Name = "Status", ObjectType = ObjectType.PfcInputRegister, DataType = dataType });
            return channels;
        }

        [Test]
        public void AChannelsBitPointsFollowItsEditedDataType()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            RecordingFacade net = new RecordingFacade();
            WagoPfcChannelList current = new WagoPfcChannelList();

            WagoPfcChannelSharedPropertyCandidateListTrimmer.Trim(GetID, bag, null, Edited(Sydefen.Definitions.WagoPfc.DataType.Byte), current, net);
            Assert.That(bag.GetSharedPropertyByInternalName(Bit(7)), Is.Not.Null);
            Assert.That(bag.GetSharedPropertyByInternalName(Bit(8)), Is.Null);

            WagoPfcChannelSharedPropertyCandidateListTrimmer.Trim(GetID, bag, null, Edited(Sydefen.Definitions.WagoPfc.DataType.Word), current, net);
            Assert.That(bag.GetSharedPropertyByInternalName(Bit(15)), Is.Not.Null);

            WagoPfcChannelSharedPropertyCandidateListTrimmer.Trim(GetID, bag, null, Edited(Sydefen.Definitions.WagoPfc.DataType.Byte), current, net);
            Assert.That(bag.GetSharedPropertyByInternalName(Bit(7)), Is.Not.Null);
            Assert.That(bag.GetSharedPropertyByInternalName(Bit(8)), Is.Null);
            Assert.That(bag.GetSharedPropertyByInternalName("Status"), Is.Not.Null);
        }

        [Test]
        public void ReadsTheInputRegisterAreaAndWritesAReceivedValue()
        {
            using (ModbusNewTests.SlavePeer slave = new ModbusNewTests.SlavePeer())
            {
                slave.Registers[5] = 1234;
                RecordingFacade facade = new RecordingFacade();
                Semaphore read = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Level" && Convert.ToString(value).Contains("1234"))
                        read.Release();
                };
                WagoPfcComponent wago = ComponentRun.Start(new WagoPfcComponent(), facade, configure: c =>
                {
                    WagoPfcChannelList channels = new WagoPfcChannelList { ControllerType = ControllerType.PFC200, NumberOfPfcInputRegister = 20 };
                    channels.Add("1", new WagoPfcChannel
                    {
                        ID = 1, Name = "Level", ObjectType = ObjectType.PfcInputRegister, TypeSpecificVariableIndex = 5, Address = 5,
                        DataType = Sydefen.Definitions.WagoPfc.DataType.UInt16, ModbusDataType = ModbusValueTypes.UInt16_AB
                    });
                    channels.Add("2", new WagoPfcChannel
                    {
                        ID = 2, Name = "Setpoint", ObjectType = ObjectType.PfcInputRegister, TypeSpecificVariableIndex = 11, Address = 11,
                        DataType = Sydefen.Definitions.WagoPfc.DataType.UInt16, ModbusDataType = ModbusValueTypes.UInt16_AB
                    });
                    ComponentRun.Set(c, "ControllerType", ControllerType.PFC200);
                    ComponentRun.Set(c, "PropertyChannels", channels);
                    ComponentRun.Set(c, "PropertyIPAddress", "127.0.0.1");
                    ComponentRun.Set(c, "PropertyPort", slave.Port);
                    ComponentRun.Set(c, "PropertyTimeOut", 2000);
                    ComponentRun.Set(c, "PropertyDriverOnOff", true);
                });
                try
                {
                    wago.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(read.WaitOne(15000), Is.True, "input register 5 read onto Level");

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
