using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Fleck;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Selvevel.Core.Utilities.IO;
using Sydefen.WebServer.ApplicationManager;
using Sydefen.WebServer.Definitions.ClientConnectionStatusCodes;

namespace WebServer.Tests
{
    /// <summary>
    /// A browser's session over a real WebSocket connection on loopback. The server is started and each
    /// browser joined to its ClientConnection as MainWindowViewModel.StartServer and OnClientConnect do; the
    /// view model itself is not created, as its network interface list holds WPF types that Mono lacks.
    /// What needs a window of the streamed application (capture, mouse replay) is Windows-only and left out.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class ClientConnectionTests
    {
        private TemporaryDirectory _TempDir;
        private WebSocketServer _Server;
        private int _Port;
        private ClientWebSocket _Browser;
        private string _StreamingApplication;
        private string _StartParameter;
        private BlockingCollection<Tuple<eClientConnectionStatusCodes, Exception>> _ClosedSessions;

        [SetUp]
        public void SetUp()
        {
            _TempDir = new TemporaryDirectory();
            _StreamingApplication = Path.Combine(_TempDir.FullName, "missing.exe");
            _StartParameter = string.Empty;
            _ClosedSessions = new BlockingCollection<Tuple<eClientConnectionStatusCodes, Exception>>();

            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            _Port = ((IPEndPoint)freePort.LocalEndpoint).Port;
            freePort.Stop();

            _Server = new WebSocketServer(IPAddress.Loopback, _Port, "ws://127.0.0.1:" + _Port, _TempDir.FullName, false);
            _Server.Start(OnClientConnect);
            _Browser = new ClientWebSocket();
        }

        [TearDown]
        public void TearDown()
        {
            _Browser.Dispose();
            _Server.Dispose();
            TestUtils.SafeDispose(ref _TempDir);
        }

        private void OnClientConnect(IWebSocketConnection socket)
        {
            BlockingCollection<Tuple<eClientConnectionStatusCodes, Exception>> closedSessions = _ClosedSessions;
            socket.OnOpen = () =>
            {
                // Sleeps as the runtime settings give them; the start of the streamed application is waited for
                // 16 x 200 ms before the session gives up.
                ClientConnection cc = new ClientConnection(socket, 10, 200, 10, 10, 10);
                if (cc.Initialize(_StreamingApplication, _StartParameter, 75, 10, new Mutex(), new Mutex()))
                {
                    cc.OnCloseClientSession = (connection, statusCode, ex) => closedSessions.Add(Tuple.Create(statusCode, ex));
                }
            };
        }

        /// <summary>
        /// The session takes the streamed application's path and start parameter when the browser connects.
        /// </summary>
        private void Connect()
        {
            _Browser.ConnectAsync(new Uri("ws://127.0.0.1:" + _Port + "/"), CancellationToken.None).Wait(5000);
        }

        private void Send(string message)
        {
            byte[] data = Encoding.UTF8.GetBytes(message);
            _Browser.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None).Wait(5000);
        }

        private Tuple<eClientConnectionStatusCodes, Exception> WaitForClosedSession(eClientConnectionStatusCodes statusCode)
        {
            Tuple<eClientConnectionStatusCodes, Exception> closed;
            while (_ClosedSessions.TryTake(out closed, 10000))
            {
                if (closed.Item1 == statusCode)
                    return closed;
            }
            Assert.Fail("No session closed with " + statusCode);
            return null;
        }

        /// <summary>
        /// client_info gives the browser's size; a mobile device loses the scroll bars' 15 pixels. The streamed
        /// application is started with that size in place of the "/h:0 /b:0" of its start parameter.
        /// </summary>
        [Test]
        public void StartupStreamingProcessStartsTheApplicationSizedToTheMobileBrowser()
        {
            string argumentsFile = Path.Combine(_TempDir.FullName, "arguments.txt");
            _StreamingApplication = Path.Combine(_TempDir.FullName, "client.sh");
            File.WriteAllText(_StreamingApplication, "#!/bin/sh\necho \"$@\" > '" + argumentsFile + "'\n");
            Process.Start("chmod", "+x " + _StreamingApplication).WaitForExit();
            _StartParameter = "/h:0 /b:0 /w:None /v";
            Connect();

            Send("client_info;mobile_device;800;600");
            Send("startup_streaming_proscess;");

            Stopwatch waited = Stopwatch.StartNew();
            while ((!File.Exists(argumentsFile) || new FileInfo(argumentsFile).Length == 0) && waited.ElapsedMilliseconds < 10000)
                Thread.Sleep(50);
            Assert.That(File.ReadAllText(argumentsFile).Trim(), Is.EqualTo("/h:585 /b:785 /w:None /v"));
        }

        [Test]
        public void StartupOfAMissingApplicationClosesTheSessionWithTheError()
        {
            Connect();
            Send("startup_streaming_proscess;");

            Tuple<eClientConnectionStatusCodes, Exception> closed = WaitForClosedSession(eClientConnectionStatusCodes.ApplicationErrorExceptionOccurred);
            Assert.That(closed.Item2, Is.InstanceOf<FileNotFoundException>());

            WebSocketReceiveResult received = _Browser.ReceiveAsync(new ArraySegment<byte>(new byte[1024]), CancellationToken.None).Result;
            Assert.That(received.MessageType, Is.EqualTo(WebSocketMessageType.Close));
        }

        /// <summary>
        /// A browser that closes its socket ends its session normally, which lets the view model drop it.
        /// </summary>
        [Test]
        public void BrowserClosingItsSocketEndsTheSessionNormally()
        {
            Connect();
            _Browser.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None).Wait(5000);

            Tuple<eClientConnectionStatusCodes, Exception> closed = WaitForClosedSession(eClientConnectionStatusCodes.NormalClosure);
            Assert.That(closed.Item2, Is.Null);
        }
    }
}
