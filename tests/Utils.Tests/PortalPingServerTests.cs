using System;
using System.IO;
using System.Xml;
using NUnit.Framework;
using Sydefen.Utils.Settings;

namespace Utils.Tests
{
    /// <summary>
    /// Before the server starts the portal connector (012) it writes the connector's config file,
    /// in the PortalPingServer folder beside the server program, from the server's settings. The
    /// server program here is Utils.Tests.ServerHost, run in an application domain of its own.
    /// </summary>
    [TestFixture]
    public class PortalPingServerTests
    {
        private string _ConnectorConfig;
        private string _SettingsFile;

        [SetUp]
        public void SetUp()
        {
            string folder = Path.Combine(TestContext.CurrentContext.TestDirectory, "PortalPingServer");
            Directory.CreateDirectory(folder);
            _ConnectorConfig = Path.Combine(folder, "SydeFen Portal Connector.exe.config");
            File.Copy(Path.Combine(TestContext.CurrentContext.TestDirectory, "SydeFen Portal Connector.exe.config"), _ConnectorConfig, true);
            _SettingsFile = Path.Combine(Path.GetTempPath(), "ServerConfig_" + Guid.NewGuid().ToString("N") + ".xml");
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(Path.GetDirectoryName(_ConnectorConfig), true);
            if (File.Exists(_SettingsFile))
                File.Delete(_SettingsFile);
        }

        private void RunServerStart()
        {
            AppDomain server = AppDomain.CreateDomain("ServerHost", null, TestContext.CurrentContext.TestDirectory, null, false);
            try
            {
                server.ExecuteAssembly(Path.Combine(TestContext.CurrentContext.TestDirectory, "Utils.Tests.ServerHost.exe"), new[] { _SettingsFile });
            }
            finally
            {
                AppDomain.Unload(server);
            }
        }

        private string ConnectorSetting(string key)
        {
            XmlDocument config = new XmlDocument();
            config.Load(_ConnectorConfig);
            return config.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']/@value").Value;
        }

        [Test]
        public void ConnectorConfigIsWrittenFromTheServerSettings()
        {
            ServerConfigSettingsManager settings = new ServerConfigSettingsManager();
            settings.ConfigFile = _SettingsFile;
            settings.Initialize();
            settings.SetPingServerPortalHostName("127.0.0.1");
            settings.SetPingServerPortalUserName("site7");
            settings.SetPingServerPortalPassword("secret");
            settings.SetPingServerIndex(2);
            settings.SetConfigValue("Startup/ServerRestPort", "8100");
            settings.SaveConfigValuesToFile();

            RunServerStart();

            Assert.That(ConnectorSetting("portalHostname"), Is.EqualTo("127.0.0.1"));
            Assert.That(ConnectorSetting("portalUsername"), Is.EqualTo("site7"));
            Assert.That(ConnectorSetting("portalPassword"), Is.EqualTo("secret"));
            Assert.That(ConnectorSetting("portalServerIndex"), Is.EqualTo("2"));
            Assert.That(ConnectorSetting("sydefenIp"), Is.EqualTo("127.0.0.1"));
            Assert.That(ConnectorSetting("sydefenPort"), Is.EqualTo("8100"));
            Assert.That(ConnectorSetting("websocketPort"), Is.EqualTo("8004"));
            Assert.That(ConnectorSetting("pingInterval"), Is.EqualTo("300"));
            Assert.That(ConnectorSetting("useSSL"), Is.EqualTo("True"), "the portal link always uses SSL");
            Assert.That(ConnectorSetting("portalPort"), Is.EqualTo("8182"));
        }
    }
}
