using System;
using System.IO;
using System.Net;
using NUnit.Framework;
using Sydefen.Definitions.DoorPhone;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.VoIP;
using Sydefen.Utils.Settings;

namespace Utils.Tests
{
    /// <summary>
    /// The door phone's local settings (DoorPhoneComponentSettingsManager): what its view stores
    /// is read back by the next start, the option enums by name and the lists as XML.
    /// </summary>
    [TestFixture]
    public class DoorPhoneSettingsTests
    {
        private string _ConfigFile;

        [SetUp]
        public void SetUp()
        {
            _ConfigFile = Path.Combine(Path.GetTempPath(), "DoorPhone_" + Guid.NewGuid().ToString("N") + ".config");
        }

        [TearDown]
        public void TearDown()
        {
            if (File.Exists(_ConfigFile))
                File.Delete(_ConfigFile);
        }

        private DoorPhoneComponentSettingsManager Create(VoipConfigurationContainer defaults)
        {
            var settings = new DoorPhoneComponentSettingsManager(new SolutionID(Guid.NewGuid()), new PPCID(1, 2, 3));
            settings.ConfigFile = _ConfigFile;
            settings.SetDefaultValuesFromEditorConfig(defaults);
            settings.Initialize();
            return settings;
        }

        [Test]
        public void StoredSettingsOverrideTheEditorDefaultsOnTheNextStart()
        {
            var defaults = new VoipConfigurationContainer();
            defaults.SIPAccount.UserName = "editor";
            defaults.SIPAccount.DomainHost = "sip.editor.test";
            defaults.NetworkSetting.TransportType = EibTransportType.Udp;
            defaults.NetworkSetting.SRTPMode = EibSRTPMode.None;
            defaults.PhoneLineSetting.KeepAliveMode = EibKeepAliveMode.Option;
            defaults.AudioCodecSettings.FillList();

            DoorPhoneComponentSettingsManager first = Create(defaults);
            Assert.That(first.GetUserName(), Is.EqualTo("editor"), "without a file the editor's defaults hold");
            Assert.That(first.GetKeepAliveMode(), Is.EqualTo(KeepAliveMode.OPTIONS));

            first.SetUserName("door1");
            first.SetDomainPort(5070);
            first.SetTransportType(EibTransportType.Tcp);
            first.SetSrtpMode(EibSRTPMode.Prefer);
            first.SetKeepAliveMode(KeepAliveMode.REGISTER);
            first.SetNoiseRedLevel(EiBNoiseReductionLevel.High);
            first.SetVideoQuality(EiBVideoQuality.VeryHight);
            first.SetLocalIP(IPAddress.Parse("192.0.2.10"));
            first.SetAudioCodecs(new AudioCodecInfoList() { new VoipAudioCodecInfo() { Name = "PCMA", IsChecked = true } });
            first.SetDoorPhonePropertiesList(new DoorPhonePropertiesList() { new DoorPhoneProperties() { Number = "101", DoorOpenToken = "#9", SignalEndPointPort = 4000, DefaultPhone = true } });
            first.SaveConfigValuesToFile();

            DoorPhoneComponentSettingsManager next = Create(defaults);

            Assert.That(next.GetUserName(), Is.EqualTo("door1"));
            Assert.That(next.GetDomain(), Is.EqualTo("sip.editor.test"), "a default that was not changed");
            Assert.That(next.GetDomainPort(), Is.EqualTo(5070));
            Assert.That(next.GetTransportType(), Is.EqualTo(EibTransportType.Tcp));
            Assert.That(next.GetSrtpMode(), Is.EqualTo(EibSRTPMode.Prefer));
            Assert.That(next.GetKeepAliveMode(), Is.EqualTo(KeepAliveMode.REGISTER));
            Assert.That(next.GetNoiseRedLevel(), Is.EqualTo(EiBNoiseReductionLevel.High));
            Assert.That(next.GetVideoQuality(), Is.EqualTo(EiBVideoQuality.VeryHight));
            Assert.That(next.GetLocalIP(), Is.EqualTo(IPAddress.Parse("192.0.2.10")));
            Assert.That(next.GetAudioCodecs(), Has.Count.EqualTo(1));
            Assert.That(next.GetAudioCodecs()[0].Name, Is.EqualTo("PCMA"));
            DoorPhonePropertiesList stations = next.GetDoorPhonePropertiesList();
            Assert.That(stations, Has.Count.EqualTo(1));
            Assert.That(stations[0].Number, Is.EqualTo("101"));
            Assert.That(stations[0].DoorOpenToken, Is.EqualTo("#9"));
            Assert.That(stations[0].SignalEndPointPort, Is.EqualTo(4000));
            Assert.That(stations[0].DefaultPhone, Is.True);
        }
    }
}
