using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.Dali;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.DataPoint;

namespace Component.Tests
{
    /// <summary>
    /// The DALI component as the runtime drives it, with a gateway on its gateway data points: a
    /// device's function test trigger becomes the gateway's command word (test in the high byte,
    /// the device's address less one with bit 7 in the low byte); the result word the gateway
    /// answers is decoded into the device's outputs.
    /// </summary>
    [TestFixture]
    public class DaliTests
    {
        private const string Device = "GW1#Exit stairs (5)";

        private static void WaitFor(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(20))
                {
                    Assert.Fail("Timed out waiting for " + what);
                }
                Thread.Sleep(20);
            }
        }

        [Test]
        public void FunctionTestIsSentToTheGatewayAndItsResultDecoded()
        {
            DaliChannelList channels = new DaliChannelList();
            channels.Add("1", new DaliChannel
            {
                Id = 1,
                DeviceId = 1,
                Description = "Exit stairs",
                GatewayName = "GW1",
                GatewayType = DaliGatewayType.ABB_DGNS1161,
                DeviceType = DaliDeviceType.EmergencyLuminaire,
                Address = 5,
                TestGroup = 1,
            });

            using (TempConfigStore store = new TempConfigStore())
            {
                RecordingFacade facade = new RecordingFacade();
                DaliComponent dali = ComponentRun.Start(new DaliComponent(), facade, configure: c =>
                {
                    c._PropertyChannels = channels;
                    c._PropertyEmailSendTo = "";
                    c._PropertyEmailSendCc = "";
                    c._PropertyEmailSendBcc = "";
                    c.ConnectToRTConfigDataStore(store.Manager);
                });
                try
                {
                    dali.SendValuesAfterAllComponentsAreTurnedOn();
                    // The start-up resets the device's outputs last, its operating time among them.
                    WaitFor(() => facade.SentOn(Device + "#DeviceOperatingTime").Count >= 2, "the start-up");

                    // At start-up the tests still running on the devices are stopped (command 0).
                    WaitFor(() => facade.SentOn("GW1#GatewaySendCmdToGateway").Count > 0, "the stop command");
                    Assert.That(((DataPoint2OctetUnsignedValue)facade.SentOn("GW1#GatewaySendCmdToGateway")[0]).GetOctet2UnsignedValue(), Is.EqualTo(0x0084), "stop for address 5");

                    ComponentRun.Receive(dali, Device + "#DeviceTriggerFunctionalTest", true);
                    WaitFor(() => facade.SentOn("GW1#GatewaySendCmdToGateway").Count > 1, "the test command");
                    DataPoint2OctetUnsignedValue command = (DataPoint2OctetUnsignedValue)facade.SentOn("GW1#GatewaySendCmdToGateway")[1];
                    Assert.That(command.GetOctet2UnsignedValue(), Is.EqualTo(0x0184), "function test (1) for address 5");
                    Assert.That(channels["1"].IsRunningTest, Is.True);
                    Assert.That(channels["1"].CurrentTestRunning, Is.EqualTo(DaliTestCommands.FunctionalTest));

                    // The gateway's answer: a function test (bit 8) of address 5 that failed (bit
                    // 22) with a lamp failure (bit 19), at least one error (bit 11).
                    int before = facade.SentOn(Device + "#DeviceLastTestOk").Count;
                    ComponentRun.Receive(dali, "GW1#GatewayResponseFromGateway", new DataPoint4OctetUnsignedValue(0x00480904u));
                    WaitFor(() => facade.SentOn(Device + "#DeviceLastTestOk").Count > before, "the test result");

                    Assert.That(facade.SentOn(Device + "#DeviceLastTestOk").Last(), Is.EqualTo(false));
                    WaitFor(() => !channels["1"].IsRunningTest, "the device freed");
                    Assert.That(channels["1"].LastOverallTestPassed, Is.False);
                    Assert.That(channels["1"].FailureFunctionTestFailed, Is.True);
                    Assert.That(channels["1"].FailureEmergencyLightingError, Is.True);
                    Assert.That(channels["1"].FailureBatteryError, Is.False);
                    Assert.That(channels["1"].CurrentTestRunning, Is.EqualTo(DaliTestCommands.NoTest));
                }
                finally
                {
                    ComponentRun.Stop(dali);
                }
            }
        }

        [Test]
        public void ADeviceRenamedOntoAnotherGatewayTypeKeepsOnlyTheNewTypesDataPoints()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            RecordingFacade net = new RecordingFacade();
            bag.CommunicationFacade = net;
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            DaliChannelList current = new DaliChannelList();
            DaliChannelList edited = new DaliChannelList();
            edited.Add("1", new DaliChannel { Id = 1, Description = "Exit", GatewayName = "GW1", GatewayType = DaliGatewayType.Helvar910, DeviceType = DaliDeviceType.EmergencyLuminaire, Address = 5 });
            DaliChannelSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), bag, h, h, h, h, h, h, h, h, h, h, h, h, h, h, h, edited, current, net);
            Assert.That(bag.ExistSharedProperty("GW1#Exit (5)#SpSuffixDeviceTestState"), Is.True);

            edited = new DaliChannelList();
            edited.Add("1", new DaliChannel { Id = 1, Description = "Hall", GatewayName = "GW1", GatewayType = DaliGatewayType.NotifierDigiDali, DeviceType = DaliDeviceType.EmergencyLuminaire, Address = 5 });
            DaliChannelSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), bag, h, h, h, h, h, h, h, h, h, h, h, h, h, h, h, edited, current, net);
            Assert.That(bag.ExistSharedProperty("GW1#Hall (5)#SpSuffixDeviceTestTrigger"), Is.True);
            Assert.That(bag.ExistSharedProperty("GW1#Hall (5)#DeviceUi"), Is.True);
            Assert.That(bag.ExistSharedProperty("GW1#Exit (5)#SpSuffixDeviceTestState"), Is.False);
            Assert.That(bag.ExistSharedProperty("GW1#Exit (5)#SpSuffixDeviceTestTrigger"), Is.False);
        }
    }
}
