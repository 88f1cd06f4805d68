using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using NUnit.Framework;
using PortalServer;

namespace PortalConnector.Tests
{
    [TestFixture]
    public class ConnectorTests
    {
        private Portal _Portal;
        private TcpListener _Echo;
        private string _ConfigFile;
        private AppDomain _Domain;

        [SetUp]
        public void SetUp()
        {
            _Portal = new Portal(0, 0, "user", "password");
            _Portal.Start();

            // The place of the Sydefen server: sends back what it receives.
            _Echo = new TcpListener(IPAddress.Loopback, 0);
            _Echo.Start();
            new Thread(() =>
            {
                try
                {
                    using (TcpClient c = _Echo.AcceptTcpClient())
                    {
                        NetworkStream s = c.GetStream();
                        byte[] buffer = new byte[4096];
                        int read;
                        while ((read = s.Read(buffer, 0, buffer.Length)) > 0) s.Write(buffer, 0, read);
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();

            _ConfigFile = Path.Combine(Path.GetTempPath(), "PortalConnectorTests_" + Path.GetRandomFileName() + ".config");
        }

        [TearDown]
        public void TearDown()
        {
            _Portal.Stop();
            _Echo.Stop();
            if (_Domain != null) AppDomain.Unload(_Domain);
            File.Delete(_ConfigFile);
        }

        /// <summary>
        /// Writes the shipped config with this test's ports and password (as the server rewrites it, 027
        /// PortalPingServerProcess) and runs the connector with it. A ping goes out each second and times out after
        /// three seconds. A portal port other than 0 replaces the portal's; an omitted key is taken out of the config.
        /// </summary>
        private Task<int> StartConnector(string password, int portalPort = 0, string omittedKey = null)
        {
            string dir = TestContext.CurrentContext.TestDirectory;
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(dir, "SydeFen Portal Connector.exe.config"));
            foreach (XmlNode node in doc.SelectNodes("//appSettings/add"))
            {
                XmlAttribute value = node.Attributes["value"];
                switch (node.Attributes["key"].Value)
                {
                    case "portalPort": value.Value = (portalPort != 0 ? portalPort : _Portal.ConnectorPort).ToString(); break;
                    case "portalPassword": value.Value = password; break;
                    case "sydefenPort": value.Value = ((IPEndPoint)_Echo.LocalEndpoint).Port.ToString(); break;
                    case "pingInterval": value.Value = "1"; break;
                    case "pingWait": value.Value = "3"; break;
                }
            }
            XmlNode omitted = doc.SelectSingleNode("//appSettings/add[@key='" + omittedKey + "']");
            if (omitted != null) omitted.ParentNode.RemoveChild(omitted);
            doc.Save(_ConfigFile);

            _Domain = AppDomain.CreateDomain("connector", null,
                new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = _ConfigFile });
            ConnectorRunner runner = (ConnectorRunner)_Domain.CreateInstanceAndUnwrap(
                typeof(ConnectorRunner).Assembly.FullName, typeof(ConnectorRunner).FullName);
            return Task.Run(() => runner.Start());
        }

        [Test]
        public void Connector_LogsIn_AndTunnelsBytesBothWays()
        {
            Task<int> run = StartConnector("password");
            Assert.IsTrue(_Portal.WaitForConnector(10000), "the connector did not log in");

            using (TcpClient user = new TcpClient())
            {
                user.Connect(IPAddress.Loopback, _Portal.PublicPort);
                NetworkStream stream = user.GetStream();
                stream.ReadTimeout = 10000;
                byte[] sent = Encoding.ASCII.GetBytes("GET / HTTP/1.1\r\n\r\n");
                stream.Write(sent, 0, sent.Length);
                byte[] back = new byte[sent.Length];
                int pos = 0;
                while (pos < back.Length)
                {
                    int read = stream.Read(back, pos, back.Length - pos);
                    Assert.Greater(read, 0, "the tunnel closed");
                    pos += read;
                }
                Assert.AreEqual(sent, back);
            }

            // The portal answers the pings, so the link outlasts the ping wait.
            Assert.IsFalse(run.Wait(7000), "the connector dropped the link");
            // A lost link ends the round with 0: Main tries again.
            _Portal.Stop();
            Assert.IsTrue(run.Wait(10000));
            Assert.AreEqual(0, run.Result);
        }

        [Test]
        public void Connector_StopsForGood_WhenTheLoginIsRefused()
        {
            Task<int> run = StartConnector("wrong password");

            // 1 makes Main stop instead of trying again.
            Assert.IsTrue(run.Wait(10000), "the connector kept running");
            Assert.AreEqual(1, run.Result);
        }

        [Test]
        public void Connector_UsesSsl_WhenTheConfigOmitsUseSsl()
        {
            TcpListener portal = new TcpListener(IPAddress.Loopback, 0);
            portal.Start();
            try
            {
                Task<int> run = StartConnector("password", ((IPEndPoint)portal.LocalEndpoint).Port, "useSSL");
                Task<TcpClient> accept = portal.AcceptTcpClientAsync();
                Assert.IsTrue(accept.Wait(10000), "the connector did not connect");
                using (TcpClient link = accept.Result)
                {
                    NetworkStream stream = link.GetStream();
                    stream.ReadTimeout = 10000;
                    // 22 starts a TLS handshake; a login in clear starts with its packet length.
                    Assert.AreEqual(22, stream.ReadByte(), "the connector sent its login without SSL");
                }
                Assert.IsTrue(run.Wait(10000));
            }
            finally
            {
                portal.Stop();
            }
        }

        [Test]
        public void Connector_ClosesItsLink_WhenThePortalStopsSending()
        {
            // A portal that accepts the login and then shuts its sending side: the connector reads the end.
            TcpListener portal = new TcpListener(IPAddress.Loopback, 0);
            portal.Start();
            try
            {
                Task<int> run = StartConnector("password", ((IPEndPoint)portal.LocalEndpoint).Port);
                Task<TcpClient> accept = portal.AcceptTcpClientAsync();
                Assert.IsTrue(accept.Wait(10000), "the connector did not connect");
                using (TcpClient link = accept.Result)
                {
                    NetworkStream stream = link.GetStream();
                    byte[] ok = { 0, 6, 1, 0, (byte)'O', (byte)'K' };
                    stream.Write(ok, 0, ok.Length);
                    link.Client.Shutdown(SocketShutdown.Send);

                    // A lost link ends the round with 0.
                    Assert.IsTrue(run.Wait(10000), "the connector kept the round going");
                    Assert.AreEqual(0, run.Result);

                    // The connector has closed its end: what is left to read (the login) ends.
                    stream.ReadTimeout = 5000;
                    byte[] buffer = new byte[256];
                    try
                    {
                        while (stream.Read(buffer, 0, buffer.Length) > 0) { }
                    }
                    catch (IOException)
                    {
                        Assert.Fail("the connector left its link open");
                    }
                }
            }
            finally
            {
                portal.Stop();
            }
        }
    }
}
