using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.MaximumMonitor;
using Sydefen.ComponentProvider.Components.MaximumMonitorEditor;
using Sydefen.DataPackets;
using Sydefen.Definitions.MaximumMonitor;

namespace Component.Tests
{
    /// <summary>
    /// The maximum monitor as the runtime drives it: meter impulses whose trend runs over the
    /// setpoint shed the load of an output (and the editor is told); its editor component keeps what
    /// the monitor sends for a view that opens later.
    /// </summary>
    [TestFixture]
    public class MaximumMonitorTests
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

        private static OutputLineList Heater()
        {
            OutputLineList outputs = new OutputLineList();
            outputs.Add("1", new OutputLine() { ID = 1, Name = "Heater", SwitchedPower = 5, Usage = 100, Priority = 1, SwitchOffImpulsIs = "False" });
            return outputs;
        }

        private static GeraeteparameterEditorDaten OneKilowatt()
        {
            return new GeraeteparameterEditorDaten()
            {
                sollwert_max_1 = 1,
                current_sollwert = 1,
                periodendauer = 15,
                impulswertigkeit = 1,
                berechnungsintervall = 1,
                sync_intern = true,
                zaehler_impuls = true,
                zaehlerueberwachung_deaktiviert = true,
                max_vorwarnung_deaktiviert = true
            };
        }

        [Test]
        public void ImpulsesAboveTheSetpointShedTheOutputAndTellTheEditor()
        {
            RecordingFacade facade = new RecordingFacade();
            MaximumMonitorComponent monitor = ComponentRun.Start(new MaximumMonitorComponent(), facade, configure: m =>
            {
                m.ConnectToRTConfigDataStore(_Store.Manager);
                m.SetValue("OutputLineChannels", Heater());
                m.SetValue("DevicesParameters", OneKilowatt());
            });
            try
            {
                monitor.SendValuesAfterAllComponentsAreTurnedOn();

                // A pulse value of 1 kWh: ten impulses within a second are far above 1 kW.
                Stopwatch watch = Stopwatch.StartNew();
                while (!facade.SentOn("Heater").Contains(false) && watch.Elapsed < TimeSpan.FromSeconds(20))
                {
                    for (int i = 0; i < 10; i++)
                    {
                        ComponentRun.Receive(monitor, "Zaehlereingang", true);
                    }
                    Thread.Sleep(200);
                }

                Assert.That(facade.SentOn("Heater"), Does.Contain(false));
                MaxWaechterData switched = facade.SentOn("MaxWaechter").Cast<MaxWaechterData>()
                    .Last(d => d.Command == MaxWaechterDataCommandType.SP_Switch);
                Assert.That(switched.SPName, Is.EqualTo("Heater"));
                Assert.That(switched.spValue, Is.EqualTo(false));
            }
            finally
            {
                ComponentRun.Stop(monitor);
            }
        }

        [Test]
        public void TheEditorComponentKeepsTheMonitorsSettingsAndOutputsForAViewThatOpens()
        {
            RecordingFacade facade = new RecordingFacade();
            MaximumMonitorEditorComponent editor = ComponentRun.Start(new MaximumMonitorEditorComponent(), facade);
            try
            {
                ComponentRun.Receive(editor, "MaxWaechterEditor", new MaxWaechterData() { Command = MaxWaechterDataCommandType.EdiSetDeviceSettings, settings = OneKilowatt() });
                ComponentRun.Receive(editor, "MaxWaechterEditor", new MaxWaechterData() { Command = MaxWaechterDataCommandType.EdiSetOutputList, outputlist = Heater() });
                ComponentRun.Receive(editor, "MaxWaechterEditor", new MaxWaechterData() { Command = MaxWaechterDataCommandType.EdiOutputBlockOutput, SPName = "Heater", spValue = true });

                MaxWaechterData state = ((MaximumMonitorTCDP)editor.GetActualValue(0)).MaxWaechterData;
                Assert.That(state.Command, Is.EqualTo(MaxWaechterDataCommandType.UpdateAllData));
                Assert.That(state.settings.sollwert_max_1, Is.EqualTo(1m));
                Assert.That(state.outputlist.Values.Single().Name, Is.EqualTo("Heater"));
                Assert.That(state.outputlist.Values.Single().BlockOutput, Is.True);
            }
            finally
            {
                ComponentRun.Stop(editor);
            }
        }

        [Test]
        public void ALoadOfAPriorityGroupShedKeepsItsMinimumOffTime()
        {
            OutputLineList group = new OutputLineList();
            group.Add("1", new OutputLine() { ID = 1, Name = "Pump", SwitchedPower = 5, Usage = 100, Priority = 1, MinimumOffTime = 5 });
            group.Add("2", new OutputLine() { ID = 2, Name = "Fan", SwitchedPower = 5, Usage = 100, Priority = 1, MinimumOffTime = 5 });
            AusgangsController controller = new AusgangsController();
            List<object> sent = new List<object>();
            controller.OnSendSpValue += (spID, value) => sent.Add(value);
            try
            {
                controller.Ausgangsstufen = group;
                controller.Abschalten(1, 1, 0);
                Assert.That(sent, Is.EqualTo(new object[] { false }));

                // Five minutes off are not over yet: the shed load stays off.
                controller.Zuschalten(100, 1, 0);
                Assert.That(sent, Is.EqualTo(new object[] { false }));
            }
            finally
            {
                controller.Dispose();
            }
        }

        [Test]
        public void OutputsAssignedWhileTheSecondTimerForcesLoadsBackOnLeaveTheTickWhole()
        {
            OutputLineList lines = new OutputLineList();
            lines.Add("1", new OutputLine() { ID = 1, Name = "Pump", SwitchedPower = 5, Usage = 100, Priority = 2, MaximumOffTime = 0.001, SwitchOffImpulsIs = "False" });
            lines.Add("2", new OutputLine() { ID = 2, Name = "Fan", SwitchedPower = 5, Usage = 100, Priority = 1, MaximumOffTime = 0.001, SwitchOffImpulsIs = "False" });
            AusgangsController controller = new AusgangsController();
            List<object> sent = new List<object>();
            ManualResetEvent inTick = new ManualResetEvent(false);
            ManualResetEvent assigned = new ManualResetEvent(false);
            controller.OnSendSpValue += (spID, value) =>
            {
                lock (sent)
                {
                    sent.Add(value);
                }
                // The first load the one-second timer forces back on holds that tick while the
                // outputs are assigned again.
                if (value.Equals(true) && !inTick.WaitOne(0))
                {
                    inTick.Set();
                    assigned.WaitOne(5000);
                }
            };
            try
            {
                controller.Ausgangsstufen = lines;
                controller.Abschalten(100, 1, 0);

                Assert.That(inTick.WaitOne(5000), Is.True);
                Thread assign = new Thread(() => controller.Ausgangsstufen = lines);
                assign.Start();
                assign.Join(500);
                assigned.Set();
                assign.Join(5000);
                Thread.Sleep(2500);

                // Both loads come back on once, in that tick; none is forced on a second time.
                lock (sent)
                {
                    Assert.That(sent, Is.EqualTo(new object[] { false, false, true, true }));
                }
            }
            finally
            {
                assigned.Set();
                controller.Dispose();
            }
        }
    }
}
