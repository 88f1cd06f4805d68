using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.HttpListener;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions.HttpListener;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The HTTP listener as the runtime drives it, with HTTP requests from this machine: values
    /// set over HTTP go out on its output channels, values received on its input channels are
    /// read over HTTP.
    /// </summary>
    [TestFixture]
    public class HttpListenerTests
    {
        internal static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        internal static bool WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 60000)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// A listener on the given port (of the given host, "*" for any) with the input channel "Temp"
        /// (net to HTTP) and the output channel "Cmd" (HTTP to net), started as the runtime starts it.
        /// </summary>
        internal static HttpListenerComponent StartListener(RecordingFacade facade, int port, HttpServiceAcceptedUrlList accepted = null, string host = "127.0.0.1")
        {
            HttpListenerComponent listener = new HttpListenerComponent();
            listener.ID = new PPCID(1, 2, 4);
            listener.CommunicationFacade = facade;
            listener.RTValueStore = new MemoryRTValueStore();
            listener.InitStaticProperties();
            HttpServiceChannelList channels = new HttpServiceChannelList();
            channels.Add("1", new HttpServiceChannel { ID = 1, Name = "Temp", ChannelType = ChannelTypeEnum.Input });
            channels.Add("2", new HttpServiceChannel { ID = 2, Name = "Cmd", ChannelType = ChannelTypeEnum.Output });
            listener.HttpServiceChannels = channels;
            if (accepted != null)
                listener.AcceptedUrls = accepted;
            listener.Prefixes = "http://" + host + ":" + port + "/";
            listener.StartAutomatic = true;
            listener.InitDynamicProperties();
            listener.AfterLoad();
            listener.TurnOn();
            listener.SendValuesAfterAllComponentsAreTurnedOn();
            return listener;
        }

        private static void Stop(HttpListenerComponent listener)
        {
            listener.TurnOff();
            listener.Dispose();
        }

        [Test]
        public void SetRequestSendsTheValueOnTheOutputChannel()
        {
            RecordingFacade facade = new RecordingFacade();
            int port = FreePort();
            HttpListenerComponent listener = StartListener(facade, port);
            try
            {
                Assert.That(facade.SentOn("SpOutIsListening"), Is.EqualTo(new object[] { true }));
                using (WebClient client = new WebClient())
                {
                    client.DownloadString("http://127.0.0.1:" + port + "/set?Cmd=5");
                }

                Assert.That(WaitFor(() => facade.SentOn("Cmd").Count == 1), Is.True);
                Assert.That(facade.SentOn("Cmd")[0], Is.EqualTo(5));
            }
            finally
            {
                Stop(listener);
            }
        }

        [Test]
        public void ListenerSavedAndLoadedWithItsDefaultsAnswersSet()
        {
            int port = FreePort();
            HttpServiceChannelList channels = new HttpServiceChannelList();
            channels.Add("1", new HttpServiceChannel { ID = 1, Name = "Cmd", ChannelType = ChannelTypeEnum.Output });
            using (SolutionRun run = new SolutionRun())
            {
                PPCID id = run.Add(new HttpListenerTypeInfo(), "HttpServiceChannels", channels,
                    "Prefixes", "http://127.0.0.1:" + port + "/", "StartAutomatic", true);
                run.SaveAndLoad();
                run.Start();
                SydefenComponent listener = SolutionRun.Get(id);
                Assert.That(WaitFor(() => Equals(listener.SharedProperties.GetSharedPropertyByInternalName("SpOutIsListening").LastValue, true)), Is.True, "listening");

                using (WebClient client = new WebClient())
                {
                    client.DownloadString("http://127.0.0.1:" + port + "/set?Cmd=5");
                }

                Assert.That(WaitFor(() => Equals(listener.SharedProperties.GetSharedPropertyByInternalName("Cmd").LastValue, 5)), Is.True, "value sent");
            }
        }

        [Test]
        public void GetRequestAnswersTheValueLastReceivedOnTheInputChannel()
        {
            RecordingFacade facade = new RecordingFacade();
            int port = FreePort();
            HttpListenerComponent listener = StartListener(facade, port);
            try
            {
                listener.SharedProperties.GetSharedPropertyByInternalName("Temp").ReceiveValue(21.5, DateTime.Now);

                string xml;
                using (WebClient client = new WebClient())
                {
                    xml = client.DownloadString("http://127.0.0.1:" + port + "/get?channels=temp;cmd");
                }

                HttpServiceNotificationList answer = HttpServiceNotificationList.Create(xml);
                Assert.That(answer.Count, Is.EqualTo(1));
                Assert.That(answer[0].Name, Is.EqualTo("Temp"));
                Assert.That(HttpCommunicationHelper.Converter(answer[0].Value), Is.EqualTo(21.5));
            }
            finally
            {
                Stop(listener);
            }
        }

        [Test]
        public void RequestFromAHostNotAcceptedIsForbidden()
        {
            RecordingFacade facade = new RecordingFacade();
            int port = FreePort();
            HttpServiceAcceptedUrlList accepted = new HttpServiceAcceptedUrlList { AcceptAllRequests = false };
            accepted.Add("localhost");
            HttpListenerComponent listener = StartListener(facade, port, accepted);
            try
            {
                using (WebClient client = new WebClient())
                {
                    WebException refused = Assert.Throws<WebException>(() => client.DownloadString("http://127.0.0.1:" + port + "/set?Cmd=5"));
                    Assert.That(((HttpWebResponse)refused.Response).StatusCode, Is.EqualTo(HttpStatusCode.Forbidden));
                }
                Assert.That(facade.SentOn("Cmd"), Is.Empty);
            }
            finally
            {
                Stop(listener);
            }
        }

        [Test]
        public void RequestFromAnAcceptedAddressIsAnsweredWhateverHostItNames()
        {
            RecordingFacade facade = new RecordingFacade();
            int port = FreePort();
            HttpServiceAcceptedUrlList accepted = new HttpServiceAcceptedUrlList { AcceptAllRequests = false };
            accepted.Add("127.0.0.1");
            HttpListenerComponent listener = StartListener(facade, port, accepted, "*");
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + "/set?Cmd=5");
                request.Host = "localhost";
                using (request.GetResponse())
                {
                }
                Assert.That(WaitFor(() => facade.SentOn("Cmd").Count == 1), Is.True);
            }
            finally
            {
                Stop(listener);
            }
        }
    }
}
