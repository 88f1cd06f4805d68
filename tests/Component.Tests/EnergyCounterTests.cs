using System;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.EnergyCounter;
using Sydefen.Definitions.EnergyCounter;

namespace Component.Tests
{
    /// <summary>
    /// The energy counter as the runtime drives it: currents measured on its channels give the
    /// power with the main power line's voltage and cos phi, the maximum, the limit signals and the
    /// current per phase of the main power line; the energy is counted over time.
    /// </summary>
    [TestFixture]
    public class EnergyCounterTests
    {
        [Test]
        public void CurrentsGivePowerLimitsPhaseSumsAndEnergy()
        {
            RecordingFacade facade = new RecordingFacade();
            EnergyCounterComponent counter = ComponentRun.Start(new EnergyCounterComponent(), facade, configure: c =>
            {
                MainPowerChannelList mainPowers = new MainPowerChannelList();
                mainPowers.Add(new MainPowerChannel { ID = 1, Name = "Grid", Voltage_L1_N = 230, Voltage_L2_N = 230, Voltage_L3_N = 230 });
                EnergyCounterChannelList channels = new EnergyCounterChannelList();
                channels.Add(new EnergyCounterChannel { ID = 1, Name = "Kitchen", Group = "House", PowerLineType = PowerLineType.PowerLineL1_230V, MainPowerLineId = 1, CosPhi = 0.9, UpperLimitCurrent = 8 });
                channels.Add(new EnergyCounterChannel { ID = 2, Name = "Heatpump", Group = "House", PowerLineType = PowerLineType.PowerLineL1_L2_L3_400V_STAR, MainPowerLineId = 1, CosPhi = 1 });
                c._Property_MainPowerChannels = mainPowers;
                c._Property_Channels = channels;
            });
            try
            {
                counter.SendValuesAfterAllComponentsAreTurnedOn();

                ComponentRun.Receive(counter, "Kitchen#DynSpCurrent_L1", 10.0);
                Assert.That(facade.SentOn("Kitchen#DynSpPowerL1").Last(), Is.EqualTo(2070.0));
                Assert.That(facade.SentOn("Kitchen#DynSpMaximumCurrentL1").Last(), Is.EqualTo(10.0));
                Assert.That(facade.SentOn("Kitchen#DynSpUpperLimit").Last(), Is.EqualTo(true));

                ComponentRun.Receive(counter, "Heatpump#DynSpCurrent_L1", 4.0);
                ComponentRun.Receive(counter, "Heatpump#DynSpCurrent_L2", 5.0);
                ComponentRun.Receive(counter, "Heatpump#DynSpCurrent_L3", 6.0);
                Assert.That(facade.SentOn("Grid#DynSpMainPowerPhaseSumL1").Last(), Is.EqualTo(14.0));
                Assert.That(facade.SentOn("Grid#DynSpMainPowerPhaseSumL2").Last(), Is.EqualTo(5.0));
                Assert.That(facade.SentOn("Grid#DynSpMainPowerPhaseSumL3").Last(), Is.EqualTo(6.0));
                Assert.That(facade.SentOn("Heatpump#DynSpPowerL3").Last(), Is.EqualTo(1380.0));

                // The kitchen draws 2070 W for about a second before its current falls to 5 A.
                Thread.Sleep(1000);
                ComponentRun.Receive(counter, "Kitchen#DynSpCurrent_L1", 5.0);
                Assert.That(facade.SentOn("Kitchen#DynSpUpperLimit").Last(), Is.EqualTo(false));
                double kWh = counter._Property_Channels["1"].EnergyConsumption;
                Assert.That(kWh, Is.InRange(2070.0 * 0.9 / 3600 / 1000, 2070.0 * 10 / 3600 / 1000));
            }
            finally
            {
                ComponentRun.Stop(counter);
            }
        }
    }
}
