using System.IO;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Selvevel.Core.Utilities.IO;
using Sydefen.Definitions.WebServer;
using Sydefen.Utils.Settings;

namespace WebServer.Tests
{
    [TestFixture]
    [IntegrationTest]
    public class WebServerSettingsTests
    {
        private TemporaryDirectory _TempDir;

        [SetUp]
        public void SetUp()
        {
            _TempDir = new TemporaryDirectory();
        }

        [TearDown]
        public void TearDown()
        {
            TestUtils.SafeDispose(ref _TempDir);
        }

        /// <summary>
        /// The settings the view model's setters save (SetConfigValue, SaveConfigValuesToFile) are read back by
        /// the next start (App.InitConfigSettings: ConfigFile, Initialize).
        /// </summary>
        [Test]
        public void SavedSettingsAreReadBackAtTheNextStart()
        {
            string configFile = Path.Combine(_TempDir.FullName, "SydefenWebserverSettingsV3.config");
            WebServerConfigSettingsManager saved = new WebServerConfigSettingsManager();
            saved.ConfigFile = configFile;
            saved.Initialize();
            saved.SetConfigValue("Startup/Webserver/ServerPort", "8099");
            saved.SetConfigValue("Startup/Webserver/Language", WebServerDef.eLanguage.English);
            saved.SetConfigValue("Startup/Webserver/UseTLS", true);
            saved.SaveConfigValuesToFile();

            WebServerConfigSettingsManager loaded = new WebServerConfigSettingsManager();
            loaded.ConfigFile = configFile;
            loaded.Initialize();

            Assert.That(loaded.GetConfigValue("Startup/Webserver/ServerPort"), Is.EqualTo("8099"));
            Assert.That(loaded.GetConfigValue("Startup/Webserver/Language").ToString(), Is.EqualTo("English"));
            Assert.That(loaded.GetConfigValue("Startup/Webserver/UseTLS"), Is.EqualTo(true));
        }
    }
}
