using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Cim;
using Sydefen.Definitions.Cim;

namespace Component.Tests
{
    /// <summary>
    /// The CIM server component as the runtime drives it: a client's request for a site's
    /// configuration is answered with the site's meters (their mRID) and the reading types of
    /// their channels, from the component's tree; an unknown site is refused.
    /// </summary>
    [TestFixture]
    public class CimTests
    {
        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static HttpStatusCode Post(int port, string siteId, out string answer)
        {
            string body = "<RequestMessage><Header><Verb>get</Verb><Noun>EndDeviceConfig</Noun></Header><Request><ID>" + siteId + "</ID></Request></RequestMessage>";
            DateTime until = DateTime.Now.AddSeconds(30);
            while (true)
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + "/cim");
                request.Method = "POST";
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("client:secret"));
                byte[] data = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/xml; charset=utf-8";
                try
                {
                    using (var s = request.GetRequestStream()) { s.Write(data, 0, data.Length); }
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
                    {
                        answer = reader.ReadToEnd();
                        return response.StatusCode;
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    answer = "";
                    return ((HttpWebResponse)ex.Response).StatusCode;
                }
                catch (WebException) when (DateTime.Now < until)
                {
                    // the server is not listening yet
                    Thread.Sleep(200);
                }
            }
        }

        [Test]
        public void SiteConfigurationListsItsMetersAndReadingTypes()
        {
            int port = FreePort();
            CimComponent cim = ComponentRun.Start(new CimComponent(), new RecordingFacade(), configure: c =>
            {
                CimChannelList channels = new CimChannelList();
                channels.Add("1", new CimChannel { ID = 1, Name = "Home", CimId = "site-1", ChannelType = ChannelTypes.Property });
                channels.Add("2", new CimChannel { ID = 2, Name = "Solar", ParentId = 1, CimId = "solar-1", ChannelType = ChannelTypes.Site });
                channels.Add("3", new CimChannel { ID = 3, Name = "Meter", ParentId = 2, CimId = "meter-1", ChannelType = ChannelTypes.Device });
                channels.Add("4", new CimChannel { ID = 4, Name = "Energy", ParentId = 3, CimId = "energy-1", ChannelType = ChannelTypes.Channel, RedingTypeReference = "0.0.0.1.1.1.12" });
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "Connection", new ConnectionConfig { LocalIp = "127.0.0.1", LocalPort = port });
                ComponentRun.Set(c, "DriverOnOff", true);
            });
            try
            {
                cim.SendValuesAfterAllComponentsAreTurnedOn();
                string answer;
                Assert.That(Post(port, "site-1", out answer), Is.EqualTo(HttpStatusCode.OK));
                Assert.That(answer, Does.Contain("<mRID>meter-1</mRID>"));
                Assert.That(answer, Does.Contain("ref=\"0.0.0.1.1.1.12\""));
                Assert.That(Post(port, "site-2", out answer), Is.EqualTo(HttpStatusCode.NotFound));
            }
            finally
            {
                ComponentRun.Stop(cim);
            }
        }
    }
}
