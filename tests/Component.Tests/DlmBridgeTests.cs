using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.DlmBridge;
using Sydefen.Definitions.DlmBridge;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The DLM bridge as the runtime drives it: requests on its inputs go to the load manager as
    /// DlmBridgeData under its station name; the manager's replies for that station come out on
    /// its outputs.
    /// </summary>
    [TestFixture]
    public class DlmBridgeTests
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

        private DlmBridgeComponent Start(RecordingFacade facade, string stationName)
        {
            DlmBridgeComponent bridge = new DlmBridgeComponent();
            bridge.ID = new PPCID(1, 2, 9);
            bridge.AutoIncrementID = 9;
            bridge.CommunicationFacade = facade;
            bridge.RTValueStore = new MemoryRTValueStore();
            bridge.ConnectToRTConfigDataStore(_Store.Manager);
            bridge.InitStaticProperties();
            bridge.SetValue("StationName", stationName);
            bridge.AfterLoad();
            bridge.TurnOn();
            return bridge;
        }

        private static void Receive(DlmBridgeComponent bridge, string spName, object value)
        {
            bridge.SharedProperties.GetSharedPropertyByInternalName(spName).ReceiveValue(value, DateTime.Now);
        }

        private static void Stop(DlmBridgeComponent bridge)
        {
            bridge.TurnOff();
            bridge.Dispose();
        }

        [Test]
        public void ARequestedMaximumCurrentGoesToTheManagerUnderTheStationName()
        {
            RecordingFacade facade = new RecordingFacade();
            DlmBridgeComponent bridge = Start(facade, "Garage");
            try
            {
                Receive(bridge, "CurrentMax", 16);
                Receive(bridge, "CurrentMax", "sixteen");

                DlmBridgeData sent = (DlmBridgeData)facade.SentOn("DlmConnection").Single();
                Assert.That(sent.Sender, Is.EqualTo(DlmBridgeDataSender.DlmBridgeController));
                Assert.That(sent.StationName, Is.EqualTo("Garage"));
                Assert.That(sent.DataKey, Is.EqualTo(DlmBridgeDataKeys.Request));
                Assert.That(sent.DataValue, Is.EqualTo(16.0));
            }
            finally
            {
                Stop(bridge);
            }
        }

        [Test]
        public void RepliesForTheStationComeOutOnThePhaseOutputsAndOthersAreIgnored()
        {
            RecordingFacade facade = new RecordingFacade();
            DlmBridgeComponent bridge = Start(facade, "Garage");
            try
            {
                Receive(bridge, "DlmConnection", new DlmBridgeData(DlmBridgeDataSender.DLMv2, "Garage") { DataKey = DlmBridgeDataKeys.RequestData, Phase = 2, DataValue = 6.5 });
                Receive(bridge, "DlmConnection", new DlmBridgeData(DlmBridgeDataSender.DLMv2, "Garage") { DataKey = DlmBridgeDataKeys.RequestData, DataValue = 4.0 });
                Receive(bridge, "DlmConnection", new DlmBridgeData(DlmBridgeDataSender.DLMv2, "Carport") { DataKey = DlmBridgeDataKeys.Assigned, DataValue = 10.0 });

                Assert.That(facade.SentOn("CurrentFree (L2)"), Is.EqualTo(new object[] { 6.5 }));
                Assert.That(facade.SentOn("CurrentFreeMin"), Is.EqualTo(new object[] { 4.0 }));
                Assert.That(facade.SentOn("CurrentAssigned"), Is.Empty);
            }
            finally
            {
                Stop(bridge);
            }
        }

        [Test]
        public void ANewStationNameUnsubscribesTheOldOneAndIsKeptInTheConfigurationStore()
        {
            RecordingFacade facade = new RecordingFacade();
            DlmBridgeComponent bridge = Start(facade, "Garage");
            try
            {
                bridge.SendValuesAfterAllComponentsAreTurnedOn();
                Receive(bridge, "SpStationName", "Carport");

                List<DlmBridgeData> sent = facade.SentOn("DlmConnection").ConvertAll(v => (DlmBridgeData)v);
                Assert.That(sent.Any(d => d.DataKey == DlmBridgeDataKeys.UnSubscription && d.StationName == "Garage"), Is.True);
                Assert.That(sent.Any(d => d.DataKey == DlmBridgeDataKeys.Subscription && d.StationName == "Carport"), Is.True);
            }
            finally
            {
                Stop(bridge);
            }

            DlmBridgeComponent restarted = Start(new RecordingFacade(), "Garage");
            try
            {
                Assert.That(restarted._Property_StationName, Is.EqualTo("Carport"));
            }
            finally
            {
                Stop(restarted);
            }
        }
    }
}
