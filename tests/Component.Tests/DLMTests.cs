using System;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.DLM;
using Sydefen.Definitions.DLM;

namespace Component.Tests
{
    /// <summary>
    /// The load management (DLM) as the runtime drives it: the available current is shared
    /// equally by the charging stations; when the share falls below the minimum current, the
    /// station of the lowest priority is switched off and the others share again.
    /// </summary>
    [TestFixture]
    public class DLMTests
    {
        private static DLMStation Station(int id, string name, byte priority)
        {
            return new DLMStation { ID = id, Name = name, Priority = priority, MaxCurrent = 32, MinCurrent = 6 };
        }

        private static double LastCurrent(RecordingFacade facade, string station)
        {
            return Convert.ToDouble(facade.SentOn(station + "#SpSuffix_ChargeCurrentSet").Last());
        }

        [Test]
        public void ChargingStationsShareTheCurrentAndTheLowestPriorityIsSwitchedOffBelowTheMinimum()
        {
            RecordingFacade facade = new RecordingFacade();
            var initDone = new ManualResetEventSlim();
            var recalculated = new ManualResetEventSlim();
            facade.ValueSent += (name, value) =>
            {
                if (name == "Debug" && "Init done.".Equals(value)) initDone.Set();
                // The stations are set in list order; the garage comes last of the two that stay on.
                if (name == "Garage#SpSuffix_ChargeCurrentSet" && 8.0.Equals(value)) recalculated.Set();
            };
            DLMComponent dlm = ComponentRun.Start(new DLMComponent(), facade, configure: c =>
            {
                DLMStationList stations = new DLMStationList();
                stations.Add(Station(1, "Carport", 1));
                stations.Add(Station(2, "Garage", 1));
                stations.Add(Station(3, "Street", 0));
                c._Property_Stations = stations;
                c._Property_MaxAvailableCurrent = 20;
                c._Property_BackupCurrent = 0;
                c._Property_DriverOnOff = true;
            });
            try
            {
                dlm.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(initDone.Wait(TimeSpan.FromSeconds(20)), Is.True, "the load management did not start");

                ComponentRun.Receive(dlm, "Carport#SpSuffix_IsCharging", true);
                Assert.That(LastCurrent(facade, "Carport"), Is.EqualTo(20));
                Assert.That(LastCurrent(facade, "Garage"), Is.EqualTo(6), "a station that does not charge keeps the minimum");

                ComponentRun.Receive(dlm, "Garage#SpSuffix_IsCharging", true);
                ComponentRun.Receive(dlm, "Street#SpSuffix_IsCharging", true);
                Assert.That(LastCurrent(facade, "Carport"), Is.EqualTo(20.0 / 3).Within(0.001));
                Assert.That(LastCurrent(facade, "Garage"), Is.EqualTo(20.0 / 3).Within(0.001));
                Assert.That(LastCurrent(facade, "Street"), Is.EqualTo(20.0 / 3).Within(0.001));

                // The grid connection leaves 16 A on phase 1: 16 / 3 is below the 6 A minimum.
                ComponentRun.Receive(dlm, "SpPhase1MaxCurrent", 16);
                Assert.That(recalculated.Wait(TimeSpan.FromSeconds(20)), Is.True, "no station was switched off");
                // The other stations' new currents follow the switch-off.
                SpinWait.SpinUntil(() => LastCurrent(facade, "Carport") == 8 && LastCurrent(facade, "Garage") == 8, TimeSpan.FromSeconds(20));
                Assert.That(LastCurrent(facade, "Carport"), Is.EqualTo(8));
                Assert.That(LastCurrent(facade, "Garage"), Is.EqualTo(8));
                Assert.That(facade.SentOn("Street#SpSuffix_Enable").Last(), Is.EqualTo(false));
                Assert.That(facade.SentOn("Carport#SpSuffix_Enable"), Has.None.EqualTo(false));
            }
            finally
            {
                ComponentRun.Stop(dlm);
            }
        }
    }
}
