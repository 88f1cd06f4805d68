using System;
using System.Collections.Generic;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ChargeHistoryBridge;
using Sydefen.Definitions.ChargeHistoryBridge;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The charge history bridge as the runtime drives it: the charging backend's history of the
    /// bridge's ID tag and the energy of a running session arrive on its connection; the energy
    /// totals and the newest session come out on its outputs.
    /// </summary>
    [TestFixture]
    public class ChargeHistoryBridgeTests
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

        private static ChargeHistoryBridgeData.HistoryRecord Session(long id, DateTime finished, long energy)
        {
            return new ChargeHistoryBridgeData.HistoryRecord
            {
                TransactionId = id,
                IdTag = "A1",
                StationName = "Garage",
                StartedTimestamp = finished.AddHours(-2),
                FinishedTimestamp = finished,
                MeterStart = 10000,
                MeterEnd = 10000 + energy,
                MeterTransfered = energy
            };
        }

        [Test]
        public void TheBackendsHistoryAndRunningSessionGiveTheEnergyTotals()
        {
            RecordingFacade facade = new RecordingFacade();
            ChargeHistoryBridgeComponent bridge = new ChargeHistoryBridgeComponent();
            bridge.ID = new PPCID(1, 2, 15);
            bridge.AutoIncrementID = 15;
            bridge.CommunicationFacade = facade;
            bridge.RTValueStore = new MemoryRTValueStore();
            bridge.ConnectToRTConfigDataStore(_Store.Manager);
            bridge.InitStaticProperties();
            bridge.SetValue("IdTag", "A1");
            bridge.SetValue("DriverOnOff", true);
            bridge.AfterLoad();
            bridge.TurnOn();
            try
            {
                bridge.SendValuesAfterAllComponentsAreTurnedOn();
                DateTime now = DateTime.Now;
                SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> history = new SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord>();
                ChargeHistoryBridgeData.HistoryRecord lastMonth = Session(6, now.AddMonths(-1), 500);
                ChargeHistoryBridgeData.HistoryRecord thisMonth = Session(7, now, 1000);
                history.Add(lastMonth.StartedTimestamp.Value, lastMonth);
                history.Add(thisMonth.StartedTimestamp.Value, thisMonth);
                ReceiveOnConnection(bridge, new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.OCPP, "A1", false) { DataKey = ChargeHistoryBridgeDataKeys.EnergyHistory, DataValue = history });
                // A message for another ID tag changes nothing.
                ReceiveOnConnection(bridge, new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.OCPP, "B2", false) { DataKey = ChargeHistoryBridgeDataKeys.EnergyHistory, DataValue = new SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord>() });

                Assert.That(facade.SentOn("EnergyTotal"), Is.EqualTo(new object[] { 1500.0 }));
                Assert.That(facade.SentOn("EnergyLastMonth"), Is.EqualTo(new object[] { 500L }));
                Assert.That(facade.SentOn("EnergyLastSession"), Is.EqualTo(new object[] { 1000L }));
                Assert.That(facade.SentOn("History_SessionIdTag"), Is.EqualTo(new object[] { "A1" }));

                ReceiveOnConnection(bridge, new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.DLMv2, "A1", false) { DataKey = ChargeHistoryBridgeDataKeys.CurrentTransactionEnergy, DataValue = "A1;8;250" });
                Assert.That(facade.SentOn("EnergyTotal"), Is.EqualTo(new object[] { 1500.0, 1750.0 }));
            }
            finally
            {
                bridge.TurnOff();
                bridge.Dispose();
            }
        }

        [Test]
        public void AfterTheIdTagIsSwitchedTheOldTagsRunningSessionIsNotInTheTotals()
        {
            RecordingFacade facade = new RecordingFacade();
            ChargeHistoryBridgeComponent bridge = new ChargeHistoryBridgeComponent();
            bridge.ID = new PPCID(1, 2, 15);
            bridge.AutoIncrementID = 15;
            bridge.CommunicationFacade = facade;
            bridge.RTValueStore = new MemoryRTValueStore();
            bridge.ConnectToRTConfigDataStore(_Store.Manager);
            bridge.InitStaticProperties();
            bridge.SetValue("IdTag", "A1");
            bridge.SetValue("DriverOnOff", true);
            bridge.AfterLoad();
            bridge.TurnOn();
            try
            {
                bridge.SendValuesAfterAllComponentsAreTurnedOn();
                // A session of tag A1 is running with 250 so far.
                ReceiveOnConnection(bridge, new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.DLMv2, "A1", false) { DataKey = ChargeHistoryBridgeDataKeys.CurrentTransactionEnergy, DataValue = "A1;8;250" });

                // The tag is switched to B2, whose history holds one session of 400.
                bridge.SharedProperties.GetSharedPropertyByInternalName("SpIdTag").ReceiveValue("B2", DateTime.Now);
                SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> history = new SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord>();
                ChargeHistoryBridgeData.HistoryRecord session = Session(3, DateTime.Now, 400);
                history.Add(session.StartedTimestamp.Value, session);
                ReceiveOnConnection(bridge, new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.OCPP, "B2", false) { DataKey = ChargeHistoryBridgeDataKeys.EnergyHistory, DataValue = history });

                List<object> totals = facade.SentOn("EnergyTotal");
                Assert.That(totals[totals.Count - 1], Is.EqualTo(400.0));
            }
            finally
            {
                bridge.TurnOff();
                bridge.Dispose();
            }
        }

        private static void ReceiveOnConnection(ChargeHistoryBridgeComponent bridge, ChargeHistoryBridgeData data)
        {
            bridge.SharedProperties.GetSharedPropertyByInternalName("Connection").ReceiveValue(data, DateTime.Now);
        }
    }
}
