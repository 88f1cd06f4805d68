using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.EspaXHost;
using Sydefen.Definitions.EspaXHost;

namespace Component.Tests
{
    /// <summary>
    /// The ESPA-X host as the runtime drives it, against an ESPA-X server on loopback (XML datagrams
    /// behind the 10-byte "EX" header): it logs in, starts a process for its channel on the
    /// channel's trigger and reports the answer and the server's indications for the process; a
    /// refused login is reported.
    /// </summary>
    [TestFixture]
    public class EspaXHostTests
    {
        private const string Ns = "http://ns.espa-x.org/espa-x";

        /// <summary>
        /// An ESPA-X server for one client: answers each request (REQ.) with its response (RSP.) under
        /// the same invoke ID, the login only for its user and password, the process start with the
        /// process's TAN; sends indications when told. Its datagrams are sent 300 ms apart, as the
        /// client reads one datagram at a time.
        /// </summary>
        private sealed class EspaXServer : IDisposable
        {
            private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly object _WriteLock = new object();
            private NetworkStream _Stream;
            private DateTime _LastWrite = DateTime.MinValue;
            private uint _DatagramNumber;
            public readonly List<XElement> Requests = new List<XElement>();
            /// <summary>Sends the first 4 bytes of each datagram 200 ms before the rest.</summary>
            public bool SplitHeader;
            /// <summary>Sent in the same write right after the next datagram.</summary>
            public XElement Follower;

            public EspaXServer()
            {
                _Listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port
            {
                get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; }
            }

            private void Serve()
            {
                try
                {
                    using (TcpClient client = _Listener.AcceptTcpClient())
                    {
                        _Stream = client.GetStream();
                        while (true)
                        {
                            byte[] header = ReadExactly(10);
                            Assert.That(header[0] == 'E' && header[1] == 'X');
                            int length = (header[4] << 8) | header[5];
                            XElement message = XDocument.Parse(Encoding.UTF8.GetString(ReadExactly(length - 10))).Root.Elements().First();
                            lock (Requests)
                            {
                                Requests.Add(message);
                            }
                            Answer(message);
                        }
                    }
                }
                catch (Exception)
                {
                    // The test has ended and closed the server.
                }
            }

            private void Answer(XElement request)
            {
                string kind = request.Name.LocalName;
                if (!kind.StartsWith("REQ.", StringComparison.Ordinal))
                {
                    return;
                }
                List<object> content = new List<object> { new XAttribute("invokeID", (string)request.Attribute("invokeID")) };
                int code = 200;
                if (kind == "REQ.LOGIN")
                {
                    code = Value(request, "CP-USER") == "host" && Value(request, "CP-PASSWORD") == "secret" ? 200 : 401;
                    content.Add(new XElement(XName.Get("CP-SESSION", Ns), "S-1"));
                }
                content.Add(new XElement(XName.Get("CP-RESPCODE", Ns), code));
                if (kind == "REQ.P-START")
                {
                    content.Add(new XElement(XName.Get("P-REF", Ns), Value(request, "P-REF")));
                    content.Add(new XElement(XName.Get("P-TAN", Ns), "4711"));
                    content.Add(new XElement(XName.Get("S-LOAD", Ns), "LOW"));
                }
                Send(new XElement(XName.Get("RSP." + kind.Substring(4), Ns), content));
            }

            public static string Value(XElement message, string parameter)
            {
                return (string)message.Element(XName.Get(parameter, Ns));
            }

            public void Send(XElement message)
            {
                lock (_WriteLock)
                {
                    TimeSpan sinceLast = DateTime.Now - _LastWrite;
                    if (sinceLast < TimeSpan.FromMilliseconds(300))
                    {
                        Thread.Sleep(TimeSpan.FromMilliseconds(300) - sinceLast);
                    }
                    List<byte> data = Datagram(message);
                    if (Follower != null)
                    {
                        data.AddRange(Datagram(Follower));
                        Follower = null;
                    }
                    int first = SplitHeader ? 4 : data.Count;
                    _Stream.Write(data.ToArray(), 0, first);
                    if (first < data.Count)
                    {
                        Thread.Sleep(200);
                        _Stream.Write(data.ToArray(), first, data.Count - first);
                    }
                    _LastWrite = DateTime.Now;
                }
            }

            private List<byte> Datagram(XElement message)
            {
                string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + new XElement(XName.Get("ESPA-X", Ns), new XAttribute("version", "1.00"), message).ToString(SaveOptions.DisableFormatting);
                byte[] body = Encoding.UTF8.GetBytes(xml);
                int length = body.Length + 10;
                uint number = _DatagramNumber++;
                List<byte> data = new List<byte> { (byte)'E', (byte)'X', 0, 0, (byte)(length >> 8), (byte)length,
                    (byte)(number >> 24), (byte)(number >> 16), (byte)(number >> 8), (byte)number };
                data.AddRange(body);
                return data;
            }

            private byte[] ReadExactly(int count)
            {
                byte[] data = new byte[count];
                int done = 0;
                while (done < count)
                {
                    int read = _Stream.Read(data, done, count - done);
                    if (read <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    done += read;
                }
                return data;
            }

            public XElement Request(string kind)
            {
                lock (Requests)
                {
                    return Requests.FirstOrDefault(r => r.Name.LocalName == kind);
                }
            }

            public void Dispose()
            {
                _Listener.Stop();
                _Stream?.Close();
            }
        }

        private static EspaXHostComponent StartHost(EspaXServer server, RecordingFacade facade, string password)
        {
            return ComponentRun.Start(new EspaXHostComponent(), facade, configure: c =>
            {
                EspaXHostChannelList channels = new EspaXHostChannelList();
                channels.Add(new EspaXHostChannel { ID = 1, Name = "Call001", PhoneNumber = "4711", TextMessage = "Fire in room 12", Priority = Priorities.High });
                c._Property_Channels = channels;
                c._Property_ServerAddress = "127.0.0.1";
                c._Property_ServerPort = server.Port;
                c._Property_ClientName = "Sydefen";
                c._Property_User = "host";
                c._Property_Password = password;
                c._Property_HeartbeatIntervall = 3600;
                c._Property_DriverOnOff = true;
            });
        }

        private static Semaphore Signal(RecordingFacade facade, string name, Func<object, bool> accept)
        {
            Semaphore seen = new Semaphore(0, 1000);
            facade.ValueSent += (spName, value) => { if (spName == name && accept(value)) seen.Release(); };
            return seen;
        }

        [Test]
        public void TriggeredCallIsStartedAndItsIndicationReported()
        {
            using (EspaXServer server = new EspaXServer())
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore connected = Signal(facade, "DriverState", v => true.Equals(v));
                Semaphore startAnswered = Signal(facade, HelperFunctions.GetSpNameFromChannelName("Call001", "_FolderProcessStart_", "SpSuffixProcessStartCodeDescription"), v => true);
                Semaphore startedActive = Signal(facade, HelperFunctions.GetSpNameFromChannelName("Call001", "_FolderProcessStarted_", "SpSuffixProcessStartedStateActive"), v => true.Equals(v));
                EspaXHostComponent host = StartHost(server, facade, "secret");
                try
                {
                    host.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(connected.WaitOne(20000), Is.True, "the host did not log in");

                    ComponentRun.Receive(host, HelperFunctions.GetSpNameFromChannelName("Call001", "", "SpSuffixTriggerCall"), true);
                    Assert.That(startAnswered.WaitOne(20000), Is.True, "the process start was not answered");
                    XElement start = server.Request("REQ.P-START");
                    Assert.That(EspaXServer.Value(start, "CP-SESSION"), Is.EqualTo("S-1"));
                    Assert.That(EspaXServer.Value(start, "P-PHONENO"), Is.EqualTo("4711"));
                    Assert.That(EspaXServer.Value(start, "P-TEXT"), Is.EqualTo("Fire in room 12"));
                    Assert.That(EspaXServer.Value(start, "P-PRIO"), Is.EqualTo("HIGH"));
                    Assert.That(facade.SentOn(HelperFunctions.GetSpNameFromChannelName("Call001", "_FolderProcessStart_", "SpSuffixProcessStartTan")).Last(), Is.EqualTo(4711UL));

                    server.Send(new XElement(XName.Get("IND.P-STARTED", Ns), new XAttribute("invokeID", "9"),
                        new XElement(XName.Get("P-REF", Ns), EspaXServer.Value(start, "P-REF")),
                        new XElement(XName.Get("P-TAN", Ns), "4711"),
                        new XElement(XName.Get("P-NAME", Ns), "Fire alarm"),
                        new XElement(XName.Get("P-STATE", Ns), "ACTIVE")));

                    Assert.That(startedActive.WaitOne(20000), Is.True, "the started process was not reported");
                    // The indication's states are sent one after another; the queued state may follow the active one.
                    string queued = HelperFunctions.GetSpNameFromChannelName("Call001", "_FolderProcessStarted_", "SpSuffixProcessStartedStateQueued");
                    SpinWait.SpinUntil(() => facade.SentOn(queued).Any(v => v != null), TimeSpan.FromSeconds(20));
                    Assert.That(facade.SentOn(HelperFunctions.GetSpNameFromChannelName("Call001", "_FolderProcessStarted_", "SpSuffixProcessStartedProcessName")).Last(), Is.EqualTo("Fire alarm"));
                    Assert.That(facade.SentOn(HelperFunctions.GetSpNameFromChannelName("Call001", "_FolderProcessStarted_", "SpSuffixProcessStartedStateQueued")).Last(), Is.EqualTo(false));
                }
                finally
                {
                    ComponentRun.Stop(host);
                }
            }
        }

        [Test]
        public void AnAnswerWhoseHeaderArrivesInTwoPartsIsRead()
        {
            using (EspaXServer server = new EspaXServer { SplitHeader = true })
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore connected = Signal(facade, "DriverState", v => true.Equals(v));
                EspaXHostComponent host = StartHost(server, facade, "secret");
                try
                {
                    host.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(connected.WaitOne(20000), Is.True, "the host did not log in");
                }
                finally
                {
                    ComponentRun.Stop(host);
                }
            }
        }

        [Test]
        public void AnAnswerAndAnIndicationInOneReadAreBothHandled()
        {
            using (EspaXServer server = new EspaXServer())
            {
                server.Follower = new XElement(XName.Get("IND.P-ENDED", Ns), new XAttribute("invokeID", "9"),
                    new XElement(XName.Get("P-REF", Ns), "none"));
                RecordingFacade facade = new RecordingFacade();
                Semaphore connected = Signal(facade, "DriverState", v => true.Equals(v));
                Semaphore indicated = Signal(facade, "DebugMessageLog", v => v is string && ((string)v).Contains("IND.P-ENDED"));
                EspaXHostComponent host = StartHost(server, facade, "secret");
                try
                {
                    host.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(connected.WaitOne(20000), Is.True, "the host did not log in");
                    Assert.That(indicated.WaitOne(20000), Is.True, "the indication was not received");
                }
                finally
                {
                    ComponentRun.Stop(host);
                }
            }
        }

        [Test]
        public void StoppingLogsOutWithTheServersAnswer()
        {
            using (EspaXServer server = new EspaXServer())
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore connected = Signal(facade, "DriverState", v => true.Equals(v));
                Semaphore loggedOut = Signal(facade, "DebugInfo", v => v is string && ((string)v).Contains("Logout succeed."));
                EspaXHostComponent host = StartHost(server, facade, "secret");
                host.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(connected.WaitOne(20000), Is.True, "the host did not log in");

                // The server keeps sending its system state, so the client's reader is not left
                // waiting in a read while the host stops (which closes the connection in the background).
                using (new Timer(_ => { try { server.Send(new XElement(XName.Get("IND.S-STATE", Ns))); } catch (Exception) { } }, null, 0, 200))
                {
                    ComponentRun.Stop(host);

                    Assert.That(loggedOut.WaitOne(20000), Is.True, "the logout was not answered");
                }
            }
        }

        [Test]
        public void RefusedLoginIsReported()
        {
            using (EspaXServer server = new EspaXServer())
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore refused = Signal(facade, "DriverState", v => false.Equals(v));
                EspaXHostComponent host = StartHost(server, facade, "wrong");
                try
                {
                    host.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(refused.WaitOne(20000), Is.True, "the refused login was not reported");
                    Assert.That(facade.SentOn("DriverState"), Has.No.Member(true));
                    Assert.That(EspaXServer.Value(server.Request("REQ.LOGIN"), "CP-CLIENT"), Is.EqualTo("Sydefen"));
                }
                finally
                {
                    ComponentRun.Stop(host);
                }
            }
        }
    }
}
