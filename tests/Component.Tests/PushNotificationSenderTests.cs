using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.PushNotificationSender;
using Sydefen.ComponentUtils.PushNotificationSender.redOne;
using Sydefen.Definitions.PushNotificationSender;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The push notification sender as the runtime drives it, sending through the Sydefen portal
    /// (a local HTTP peer in its place): a value on a channel goes to the portal as a message to
    /// the channel's recipient, with the portal login.
    /// </summary>
    [TestFixture]
    public class PushNotificationSenderTests
    {
        [Test]
        public void ValueOnAChannelIsSentToItsRecipientThroughThePortal()
        {
            using (HttpPeer portal = new HttpPeer((method, path, body) =>
                path.StartsWith("/push/checkalive")
                    ? HttpPeer.Answer(200, "{\"success\":true,\"msg\":\"\",\"alive\":true}")
                    : HttpPeer.Answer(200, "{\"success\":true,\"msg\":\"sent\",\"results\":[]}")))
            {
                RecordingFacade facade = new RecordingFacade();
                PushNotificationSenderComponent sender = ComponentRun.Start(new PushNotificationSenderComponent(), facade, configure: c =>
                {
                    ServiceConfiguration service = new ServiceConfiguration();
                    service.Service = ServiceType.SydefenPortal;
                    service.SydefenPortalserver = "http://127.0.0.1:" + portal.Port;
                    service.SydefenUser = "building";
                    service.SydefenPassword = "secret";
                    c.SetValue("ServiceConfig", service);
                    RecipientList recipients = new RecipientList();
                    recipients.Add("1", new Recipient { ID = 1, Name = "Anna", ServiceSpecificRecipientId = "token-anna" });
                    c.SetValue("Recipients", recipients);
                    PushNotificationSenderChannelList channels = new PushNotificationSenderChannelList();
                    PushNotificationSenderChannel alarm = new PushNotificationSenderChannel { ID = 1, Name = "Alarm" };
                    alarm.RecipientIds.Add(1);
                    channels.Add("1", alarm);
                    c.SetValue("Channels", channels);
                    c.SetValue("DriverOnOff", true);
                });
                try
                {
                    sender.SendValuesAfterAllComponentsAreTurnedOn();
                    ComponentRun.Receive(sender, HelperFunctions.GetSpNameFromChannelName("Alarm", "SpSuffixMessage"), "Fire in hall 2");

                    Assert.That(HttpListenerTests.WaitFor(() => portal.Received.Exists(r => r.StartsWith("POST /push/sendmessage "))), Is.True, "no message reached the portal");
                    string request = portal.Received.Find(r => r.StartsWith("POST /push/sendmessage "));
                    NameValueCollection form = HttpUtility.ParseQueryString(request.Substring("POST /push/sendmessage ".Length));
                    Assert.That(form["user"], Is.EqualTo("building"));
                    Assert.That(form["pass"], Is.EqualTo("secret"));
                    Assert.That(form["data"], Does.Contain("\"receivers\":[\"token-anna\"]").And.Contain("\"title\":\"Alarm\"").And.Contain("\"message\":\"Fire in hall 2\""));
                }
                finally
                {
                    ComponentRun.Stop(sender);
                }
            }
        }

        /// <summary>
        /// The redOne paging server reports an event before it answers the Check command of a
        /// connection with the read thread; the check still gets its answer.
        /// </summary>
        [Test]
        public void RedOneCheckFindsItsAnswerAfterAnEventLine()
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            Thread peer = new Thread(() =>
            {
                using (TcpClient connection = server.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(connection.GetStream(), Encoding.UTF8))
                using (StreamWriter writer = new StreamWriter(connection.GetStream(), Encoding.UTF8) { AutoFlush = true })
                {
                    reader.ReadLine();
                    writer.WriteLine("<PageEvent Name=\"CallState\"><CallId>17</CallId><CurrentState>2</CurrentState></PageEvent>");
                    Thread.Sleep(500);
                    writer.WriteLine("<PageResult Name=\"Check\"><Active>1</Active></PageResult>");
                }
            });
            peer.IsBackground = true;
            peer.Start();
            redOne client = new redOne("127.0.0.1", port, 3000, "", false, new UTF8Encoding(false));
            try
            {
                Assert.That(client.Connect(out string error, true), Is.True, error);
                Assert.That(client.CheckServer(out string info), Is.True, info);
            }
            finally
            {
                client.Close();
                server.Stop();
            }
        }
    }
}
