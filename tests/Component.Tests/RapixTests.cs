using System;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Rapix;
using Sydefen.Definitions.Rapix;

namespace Component.Tests
{
    /// <summary>
    /// The Rapix component as the runtime and the editor drive it. The controller is reached only
    /// through its vendor's native link driver (DgcmDriver), which is not in the tree, so no peer
    /// can answer: the test covers the channel lists' data points and the driver's failure report.
    /// </summary>
    [TestFixture]
    public class RapixTests
    {
        [Test]
        public void ChannelListsMakeTheirDataPointsAndARenamedZoneKeepsThemUnderItsNewName()
        {
            RecordingFacade facade = new RecordingFacade();
            Semaphore debug = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == "Debug" && Convert.ToString(value).Contains("Error creating Rapix-Device")) debug.Release(); };
            RapixComponent rapix = ComponentRun.Start(new RapixComponent(), facade, configure: c =>
            {
                c.PropertyServer = "127.0.0.1";
                c.PropertyEnableDriver = true;
            });
            try
            {
                RapixChannelList zones = new RapixChannelList();
                zones.Add("1", new RapixChannel { ID = 1, Name = "Hall", RapixNumber = 4, RapixName = "Hall", RapixType = ChannelType.Zone });
                ComponentRun.Set(rapix, "Channels", zones);
                RapixPropertyChannelList properties = new RapixPropertyChannelList();
                properties.Add("1", new RapixPropertyChannel { ID = 1, Name = "Night", PropertyId = 2, RapixName = "Night" });
                ComponentRun.Set(rapix, "Properties", properties);

                Assert.That(rapix.GetSharedPropertyByInternalName("Zone#Hall#SpNameSuffixZoneLevel"), Is.Not.Null);
                Assert.That(rapix.GetSharedPropertyByInternalName("Property#Night"), Is.Not.Null);

                RapixChannelList renamed = new RapixChannelList();
                renamed.Add("1", new RapixChannel { ID = 1, Name = "Lobby", RapixNumber = 4, RapixName = "Hall", RapixType = ChannelType.Zone });
                ComponentRun.Set(rapix, "Channels", renamed);
                Assert.That(rapix.GetSharedPropertyByInternalName("Zone#Hall#SpNameSuffixZoneLevel"), Is.Null);
                Assert.That(rapix.GetSharedPropertyByInternalName("Zone#Lobby#SpNameSuffixZoneLevel"), Is.Not.Null);

                rapix.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(debug.WaitOne(30000), Is.True, "the missing link driver is reported");
            }
            finally
            {
                ComponentRun.Stop(rapix);
            }
        }

        [Test]
        public void FadeTimesAtStartupWithTheDriverOffLeaveTheStartUndisturbed()
        {
            RapixComponent rapix = ComponentRun.Start(new RapixComponent(), new RecordingFacade(), configure: c =>
            {
                c.PropertyServer = "127.0.0.1";
                c.PropertyEnableDriver = false;
                c.PropertySendFadeTimeAtStartup = true;
                RapixChannelList zones = new RapixChannelList();
                zones.Add("1", new RapixChannel { ID = 1, Name = "Hall", RapixNumber = 4, RapixName = "Hall", RapixType = ChannelType.Zone });
                c.SetValue("Channels", zones);
            });
            try
            {
                Assert.DoesNotThrow(() => rapix.SendValuesAfterAllComponentsAreTurnedOn());
            }
            finally
            {
                ComponentRun.Stop(rapix);
            }
        }

        [Test]
        public void ADriverOffInTheSettingsIsStartedByItsDriverOnOffPoint()
        {
            RecordingFacade facade = new RecordingFacade();
            Semaphore debug = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == "Debug" && Convert.ToString(value).Contains("Error creating Rapix-Device")) debug.Release(); };
            RapixComponent rapix = ComponentRun.Start(new RapixComponent(), facade, configure: c =>
            {
                c.PropertyServer = "127.0.0.1";
                c.PropertyEnableDriver = false;
            });
            try
            {
                rapix.SendValuesAfterAllComponentsAreTurnedOn();
                ComponentRun.Receive(rapix, "DriverOnOff", true);

                Assert.That(debug.WaitOne(30000), Is.True, "the driver tries to connect and reports the missing link driver");
            }
            finally
            {
                ComponentRun.Stop(rapix);
            }
        }
    }
}
