using System.IO;
using NUnit.Framework;
using Sydefen.Utils.Settings;

namespace Utils.Tests
{
    /// <summary>
    /// The server's settings (ServerConfigSettingsManager): defaults, saved to its XML file and read
    /// back by the next start.
    /// </summary>
    [TestFixture]
    public class SettingsManagerTests
    {
        private string _ConfigFile;

        [SetUp]
        public void SetUp()
        {
            _ConfigFile = Path.Combine(Path.GetTempPath(), "ServerConfig_" + System.Guid.NewGuid().ToString("N") + ".xml");
        }

        [TearDown]
        public void TearDown()
        {
            if (File.Exists(_ConfigFile))
                File.Delete(_ConfigFile);
        }

        private ServerConfigSettingsManager Start()
        {
            ServerConfigSettingsManager settings = new ServerConfigSettingsManager();
            settings.ConfigFile = _ConfigFile;
            settings.Initialize();
            return settings;
        }

        [Test]
        public void SavedSettingsAreLoadedByTheNextStart()
        {
            ServerConfigSettingsManager first = Start();
            Assert.That(File.Exists(_ConfigFile), "the first start writes the defaults");
            first.SetPingServerPortalHostName("portal.test");
            first.SetPingServerIndex(3);
            first.SetConfigValue("Startup/ServerRestPort", "8100");
            first.SaveConfigValuesToFile();

            ServerConfigSettingsManager next = Start();

            Assert.That(next.GetPingServerPortalHostname(), Is.EqualTo("portal.test"));
            Assert.That(next.GetPingServerIndex(), Is.EqualTo(3));
            Assert.That(next.GetWCFCommunicationRestPort(), Is.EqualTo("8100"));
            Assert.That(next.GetPingServerPingInterval(), Is.EqualTo(300), "a default that was not changed");
        }

        [Test]
        public void AnEntryThatDoesNotParseKeepsItsDefault()
        {
            Start().SaveConfigValuesToFile();
            string xml = File.ReadAllText(_ConfigFile);
            File.WriteAllText(_ConfigFile, xml.Replace("<PortalServerIndex>1</PortalServerIndex>", "<PortalServerIndex>first</PortalServerIndex>"));

            ServerConfigSettingsManager next = Start();

            Assert.That(xml, Does.Contain("<PortalServerIndex>1</PortalServerIndex>"));
            Assert.That(next.GetPingServerIndex(), Is.EqualTo(1));
        }

        [Test]
        public void AConfigFileNamedWithoutAFolderIsWrittenToTheCurrentFolder()
        {
            string oldFolder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Path.GetDirectoryName(_ConfigFile));
            try
            {
                ServerConfigSettingsManager settings = new ServerConfigSettingsManager();
                settings.ConfigFile = Path.GetFileName(_ConfigFile);
                settings.Initialize();

                Assert.That(File.Exists(_ConfigFile), "the first start writes the defaults");
            }
            finally
            {
                Directory.SetCurrentDirectory(oldFolder);
            }
        }
    }
}
