using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.AvmAHA;
using Sydefen.Definitions.AvmAHA;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The home automation component as the runtime drives it, against a router on this machine
    /// (an HTTP peer): it logs in by answering the router's challenge, reads the device list and
    /// sends a configured device's values on the device's shared properties.
    /// </summary>
    [TestFixture]
    public class AvmAHATests
    {
        private const string Challenge = "1234567z";
        private const string Sid = "9f8e7d6c5b4a3210";

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static string ExpectedResponse(string password)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.Unicode.GetBytes(Challenge + "-" + password));
                StringBuilder hex = new StringBuilder();
                foreach (byte b in hash)
                {
                    hex.Append(b.ToString("x2"));
                }
                return Challenge + "-" + hex;
            }
        }

        /// <summary>
        /// The router: a session for the right answer to its challenge, the device list for that
        /// session.
        /// </summary>
        private static void ServeRouter(HttpListener router, string password)
        {
            while (router.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = router.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                string answer;
                if (path == "/login_sid.lua")
                {
                    string sid = context.Request.QueryString["response"] == ExpectedResponse(password) ? Sid : "0000000000000000";
                    answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><SessionInfo><SID>" + sid + "</SID><Challenge>" + Challenge + "</Challenge></SessionInfo>";
                }
                else if (path == "/webservices/homeautoswitch.lua" && context.Request.QueryString["sid"] == Sid)
                {
                    answer = "<devicelist version=\"1\"><device identifier=\"08761 0000434\" id=\"17\" functionbitmask=\"896\" fwversion=\"04.16\" manufacturer=\"AVM\" productname=\"FRITZ!DECT 200\">"
                        + "<present>1</present><name>Coffee</name><switch><state>1</state><mode>manuell</mode><lock>0</lock><devicelock>0</devicelock></switch>"
                        + "<powermeter><power>1000</power><energy>12345</energy></powermeter><temperature><celsius>215</celsius><offset>0</offset></temperature></device></devicelist>";
                }
                else
                {
                    context.Response.StatusCode = 403;
                    answer = string.Empty;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/xml";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        [Test]
        public void ADevicesSwitchStateComesOutAfterTheLogin()
        {
            int port = FreePort();
            HttpListener router = new HttpListener();
            router.Prefixes.Add("http://127.0.0.1:" + port + "/");
            router.Start();
            new Thread(() => ServeRouter(router, "geheim")) { IsBackground = true }.Start();

            RecordingFacade facade = new RecordingFacade();
            string switchState = HelperFunctions.GetSpNameFromChannelName("Coffee machine", "SpNameSuffixSwitchState");
            Semaphore sent = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == switchState) sent.Release(); };
            AvmAHAComponent component = new AvmAHAComponent();
            component.ID = new PPCID(1, 2, 20);
            component.CommunicationFacade = facade;
            component.RTValueStore = new MemoryRTValueStore();
            component.InitStaticProperties();
            ChannelList devices = new ChannelList();
            devices.Add("1", new Channel { ID = 1, Name = "Coffee machine", AvmIdentifier = "08761 0000434", AvmFunctionBitmask = "896" });
            component.SetValue("Channels", devices);
            component.SetValue("Connection", new ConnectionConfig { Server = "127.0.0.1:" + port, User = "home", Password = "geheim", UpdateInerval = 60 });
            component.SetValue("DriverOnOff", true);
            component.InitDynamicProperties();
            component.AfterLoad();
            component.TurnOn();
            try
            {
                component.SendValuesAfterAllComponentsAreTurnedOn();

                Assert.That(sent.WaitOne(60000), Is.True, "switch state sent");
                Assert.That(facade.SentOn(switchState)[0], Is.EqualTo(true));
            }
            finally
            {
                component.TurnOff();
                component.Dispose();
                router.Stop();
            }
        }
    }
}
