using System;
using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ChargeStationBridge;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The charge station bridge as the runtime drives it: the OCPP backend's messages for its
    /// station and connector (or for the whole station) come out on its outputs, others are
    /// dropped; a subscription request is answered with its station and connector.
    /// </summary>
    [TestFixture]
    public class ChargeStationBridgeTests
    {
        private TempConfigStore _Store;

        [SetUp]
        public void SetUp()
        {
            _Store = new TempConfigStore();
        }

        [TearDown]
        public void TearDown()
        {
            _Store.Dispose();
        }

        private static ChargeStationBridgeData FromOcpp(string station, int connector, ChargeStationBridgeDataKeys key, object value)
        {
            return new ChargeStationBridgeData(ChargeStationBridgeDataSender.OCPP, station, connector) { DataKey = key, DataValue = value };
        }

        [Test]
        public void BackendMessagesForItsConnectorReachItsOutputs()
        {
            RecordingFacade facade = new RecordingFacade();
            ChargeStationBridgeComponent bridge = new ChargeStationBridgeComponent();
            bridge.ID = new PPCID(1, 2, 9);
            bridge.AutoIncrementID = 9;
            bridge.CommunicationFacade = facade;
            bridge.RTValueStore = new MemoryRTValueStore();
            bridge.ConnectToRTConfigDataStore(_Store.Manager);
            bridge.InitStaticProperties();
            bridge.SetValue("StationName", "CP1");
            bridge.SetValue("ConnectorId", 2);
            bridge.AfterLoad();
            bridge.TurnOn();
            try
            {
                ComponentRun.Receive(bridge, "OCPPConnection", FromOcpp("", -1, ChargeStationBridgeDataKeys.Subscription, null));
                ChargeStationBridgeData subscription = (ChargeStationBridgeData)facade.SentOn("OCPPConnection").Single();
                Assert.That(subscription.DataKey, Is.EqualTo(ChargeStationBridgeDataKeys.Subscription));
                Assert.That(subscription.StationName, Is.EqualTo("CP1"));
                Assert.That(subscription.ConnectorId, Is.EqualTo(2));

                ComponentRun.Receive(bridge, "OCPPConnection", FromOcpp("CP1", 2, ChargeStationBridgeDataKeys.RequestChargeCurrentSet, 16.0));
                ComponentRun.Receive(bridge, "OCPPConnection", FromOcpp("CP1", MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.IdFwVersion, "1.2"));
                ComponentRun.Receive(bridge, "OCPPConnection", FromOcpp("CP1", 3, ChargeStationBridgeDataKeys.IdFwVersion, "9.9"));
                ComponentRun.Receive(bridge, "OCPPConnection", FromOcpp("CP2", 2, ChargeStationBridgeDataKeys.IdFwVersion, "9.9"));

                Assert.That(facade.SentOn("ChargeCurrentSet").Single(), Is.EqualTo(16.0));
                // Three phases at 230 V.
                Assert.That(facade.SentOn("RequestChargePowerSet").Single(), Is.EqualTo(11040.0));
                Assert.That(facade.SentOn("FWVersion").Single(), Is.EqualTo("1.2"));
                Assert.That(facade.SentOn("InUse").Single(), Is.EqualTo(true));
            }
            finally
            {
                bridge.TurnOff();
                bridge.Dispose();
            }
        }
    }
}
