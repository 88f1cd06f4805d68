using System;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.HCL;
using Sydefen.Definitions.HCL;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The human centric lighting as the runtime drives it: started, it follows the daylight
    /// curve over its active time, from the lowest colour temperature and brightness at the start
    /// to the highest in the middle.
    /// </summary>
    [TestFixture]
    public class HCLTests
    {
        [Test]
        public void DaylightCurvePeaksInTheMiddleOfTheActiveTime()
        {
            RecordingFacade facade = new RecordingFacade();
            HCLComponent hcl = new HCLComponent();
            hcl.ID = new PPCID(1, 2, 9);
            hcl.CommunicationFacade = facade;
            hcl.InitStaticProperties();
            string error = string.Empty;
            hcl.TriggerValue("DriverOnOff", true, ref error);
            hcl.TriggerValue("ModeConfig", new ModeConfig() { Mode = Mode.FreePeriod, FreePeriod_Period = 60, FreePeriod_ActiveTime = 60 }, ref error);
            hcl.AfterLoad();
            hcl.TurnOn();
            try
            {
                hcl.SendValuesAfterAllComponentsAreTurnedOn();
                DateTime end = DateTime.Now.AddSeconds(60);
                while (!facade.SentOn("Debug").Contains("Init Done.") && DateTime.Now < end)
                {
                    Thread.Sleep(20);
                }

                hcl.SharedProperties.GetSharedPropertyByInternalName("SpStart").ReceiveValue(true, DateTime.Now);
                hcl.SharedProperties.GetSharedPropertyByInternalName("SpCurrentPosition").ReceiveValue(1800u, DateTime.Now);

                Assert.That(facade.SentOn("SpColorTemperature"), Is.EqualTo(new object[] { 3000.0, 6500.0 }));
                Assert.That(facade.SentOn("SpBrightness"), Is.EqualTo(new object[] { 40f, 100f }));
            }
            finally
            {
                hcl.TurnOff();
                hcl.Dispose();
            }
        }

        [Test]
        public void PauseWithOffSwitchingSwitchesTheLightOff()
        {
            RecordingFacade facade = new RecordingFacade();
            HCLComponent hcl = new HCLComponent();
            hcl.ID = new PPCID(1, 2, 9);
            hcl.CommunicationFacade = facade;
            hcl.InitStaticProperties();
            string error = string.Empty;
            hcl.TriggerValue("DriverOnOff", true, ref error);
            hcl.TriggerValue("UpdateIntervall", 1, ref error);
            hcl.TriggerValue("PauseMode", PauseMode.OffSwitching, ref error);
            hcl.TriggerValue("ModeConfig", new ModeConfig() { Mode = Mode.FreePeriod, FreePeriod_Period = 60, FreePeriod_ActiveTime = 60 }, ref error);
            hcl.AfterLoad();
            hcl.TurnOn();
            try
            {
                hcl.SendValuesAfterAllComponentsAreTurnedOn();
                DateTime end = DateTime.Now.AddSeconds(60);
                while (!facade.SentOn("Debug").Contains("Init Done.") && DateTime.Now < end)
                {
                    Thread.Sleep(20);
                }

                hcl.SharedProperties.GetSharedPropertyByInternalName("SpStart").ReceiveValue(true, DateTime.Now);
                hcl.SharedProperties.GetSharedPropertyByInternalName("SpCurrentPosition").ReceiveValue(1800u, DateTime.Now);
                hcl.SharedProperties.GetSharedPropertyByInternalName("SpPause").ReceiveValue(true, DateTime.Now);

                // The next cycle tick, a second later, sends the switch-off.
                end = DateTime.Now.AddSeconds(10);
                while (!Equals(facade.SentOn("SpBrightness").LastOrDefault(), 0f) && DateTime.Now < end)
                {
                    Thread.Sleep(50);
                }
                Assert.That(facade.SentOn("SpBrightness").Last(), Is.EqualTo(0f));
            }
            finally
            {
                hcl.TurnOff();
                hcl.Dispose();
            }
        }
    }
}
