using System;
using System.Net.Sockets;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.AudacAmp;
using Sydefen.Definitions.AudacAmp;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The amplifier component as the runtime drives it, against an amplifier on this machine (a
    /// peer at the protocol's port 5001): values on a zone's shared properties become commands
    /// to the zone's output, status lines of the amplifier come out on the zone's status
    /// properties.
    /// </summary>
    [TestFixture]
    public class AudacAmpTests
    {
        private const int AmpPort = 5001;

        /// <summary>
        /// The amplifier's answers: the version to "GSV", every other command is confirmed with
        /// its own code and value.
        /// </summary>
        private static string Amplifier(string line)
        {
            string[] fields = line.Split('|');
            if (fields.Length < 5)
            {
                return null;
            }
            return fields[3] == "GSV" ? "#|F001|R001|SV|V1.0|U|\r\n" : "#|F001|R001|" + fields[3] + "|" + fields[4] + "|U|\r\n";
        }

        [Test]
        public void ZoneValuesBecomeCommandsAndStatusLinesComeOutOnTheZone()
        {
            LoopbackPeer amp;
            try
            {
                amp = new LoopbackPeer(AmpPort, Amplifier);
            }
            catch (SocketException)
            {
                Assert.Ignore("The amplifier's port is in use on this machine.");
                return;
            }

            RecordingFacade facade = new RecordingFacade();
            AudacAmpComponent component = new AudacAmpComponent();
            component.ID = new PPCID(1, 2, 12);
            component.CommunicationFacade = facade;
            component.RTValueStore = new MemoryRTValueStore();
            component.InitStaticProperties();
            AudacAmpChannelList zones = new AudacAmpChannelList();
            zones.Add(1, new AudacAmpChannel { ID = 1, Name = "Bar", OutputNumber = 3 });
            component.SetValue("Channels", zones);
            component.SetValue("IpAddress", "127.0.0.1");
            component.SetValue("DriverOnOff", true);
            component.InitDynamicProperties();
            component.AfterLoad();
            component.TurnOn();
            try
            {
                component.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(amp.WaitForLines(1), Is.True, "version query");

                component.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName("Bar", "SpNameSuffix_Mute")).ReceiveValue(true, DateTime.Now);
                Assert.That(amp.WaitForLines(1), Is.True, "mute command");
                Assert.That(amp.Received[1], Does.StartWith("#|R001|F001|SM03|1|"));

                amp.Send("#|F001|R001|V03|20|U|\r\n");
                DateTime until = DateTime.Now.AddSeconds(5);
                string status = HelperFunctions.GetSpNameFromChannelName("Bar", "SpNameSuffix_Volume_Status ");
                while (facade.SentOn(status).Count == 0 && DateTime.Now < until)
                {
                    System.Threading.Thread.Sleep(20);
                }
                Assert.That(facade.SentOn(status), Is.EqualTo(new object[] { -20 }));
            }
            finally
            {
                component.TurnOff();
                component.Dispose();
                amp.Dispose();
            }
        }

        [Test]
        public void TwoStatusLinesInOneBurstBothComeOut()
        {
            LoopbackPeer amp;
            try
            {
                amp = new LoopbackPeer(AmpPort, Amplifier);
            }
            catch (SocketException)
            {
                Assert.Ignore("The amplifier's port is in use on this machine.");
                return;
            }

            RecordingFacade facade = new RecordingFacade();
            AudacAmpComponent component = new AudacAmpComponent();
            component.ID = new PPCID(1, 2, 12);
            component.CommunicationFacade = facade;
            component.RTValueStore = new MemoryRTValueStore();
            component.InitStaticProperties();
            AudacAmpChannelList zones = new AudacAmpChannelList();
            zones.Add(1, new AudacAmpChannel { ID = 1, Name = "Bar", OutputNumber = 3 });
            component.SetValue("Channels", zones);
            component.SetValue("IpAddress", "127.0.0.1");
            component.SetValue("DriverOnOff", true);
            component.InitDynamicProperties();
            component.AfterLoad();
            component.TurnOn();
            try
            {
                component.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(amp.WaitForLines(1), Is.True, "version query");

                amp.Send("#|F001|R001|V03|20|U|\r\n#|F001|R001|B03|5|U|\r\n");
                DateTime until = DateTime.Now.AddSeconds(5);
                string bass = HelperFunctions.GetSpNameFromChannelName("Bar", "SpNameSuffix_Bass_Status ");
                while (facade.SentOn(bass).Count == 0 && DateTime.Now < until)
                {
                    System.Threading.Thread.Sleep(20);
                }
                Assert.That(facade.SentOn(HelperFunctions.GetSpNameFromChannelName("Bar", "SpNameSuffix_Volume_Status ")), Is.EqualTo(new object[] { -20 }));
                Assert.That(facade.SentOn(bass), Is.EqualTo(new object[] { 5 }));
            }
            finally
            {
                component.TurnOff();
                component.Dispose();
                amp.Dispose();
            }
        }

        [Test]
        public void ZoneRenamedToADeletedZoneKeepsItsOwnPoints()
        {
            RecordingFacade net = new RecordingFacade();
            // The trimmer takes removed points off the net through the runtime's facade.
            Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = net;
            AudacAmpComponent component = ComponentRun.Start(new AudacAmpComponent(), net);
            try
            {
                AudacAmpChannelList zones = new AudacAmpChannelList();
                zones.Add(1, new AudacAmpChannel { ID = 1, Name = "Bar", OutputNumber = 3 });
                zones.Add(2, new AudacAmpChannel { ID = 2, Name = "Lounge", OutputNumber = 4 });
                ComponentRun.Set(component, "Channels", zones);
                string lounge = HelperFunctions.GetSpNameFromChannelName("Lounge", "SpNameSuffix_Mute");
                string bar = HelperFunctions.GetSpNameFromChannelName("Bar", "SpNameSuffix_Mute");
                SharedPropertyID loungeMute = component.SharedProperties.GetSharedPropertyByInternalName(lounge).SPID;

                // The bar zone is deleted and the lounge zone takes its name in the same edit.
                AudacAmpChannelList edited = new AudacAmpChannelList();
                edited.Add(2, new AudacAmpChannel { ID = 2, Name = "Bar", OutputNumber = 4 });
                ComponentRun.Set(component, "Channels", edited);

                Assert.That(component.SharedProperties.GetSharedPropertyByInternalName(bar), Is.Not.Null);
                Assert.That(component.SharedProperties.GetSharedPropertyByInternalName(bar).SPID, Is.EqualTo(loungeMute));
                Assert.That(component.SharedProperties.GetSharedPropertyByInternalName(lounge), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(component);
                Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = null;
            }
        }
    }
}
