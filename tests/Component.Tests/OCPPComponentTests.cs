using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.OCPP;
using Sydefen.Definitions.OCPP;

namespace Component.Tests
{
    /// <summary>
    /// The OCPP component (the local controller, central system side) as the runtime drives it,
    /// with a charge point the test plays over a WebSocket: the station's boot notification is
    /// accepted, the component marks the station connected and, while the connector charges, the
    /// power of its meter values reaches the connector's shared property; a station that is not
    /// configured is listed as unknown and marks no station connected; a user deleted before a
    /// local list sync leaves the station's local list; the limits raised while a connector
    /// prepares are restored once and stay while it charges; a reconnecting station without a local
    /// list gets its pending transaction resumed; a DC station's measured inlet voltages give its
    /// grid current.
    /// </summary>
    [TestFixture]
    public class OCPPComponentTests
    {
        private const int TimeoutMs = 60000;

        [Test]
        public void StationBootsAndItsMeterValueReachesTheConnectorsProperty()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string powerSp = Sydefen.Definitions.OCPP.HelperFunctions.GetMeterSpNameFromChannelName("Garage", 1, "N", "Power_Active_Import");
            string connectedSp = Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName("Garage", "SpNameSuffixConnected");
            RecordingFacade facade = new RecordingFacade();
            ManualResetEventSlim powerSent = new ManualResetEventSlim();
            ManualResetEventSlim connectedSent = new ManualResetEventSlim();
            facade.ValueSent += (name, value) =>
            {
                // The connector's values are reset (null or 0) before the station reports any.
                if (name == powerSp && value != null && Convert.ToDouble(value) != 0)
                    powerSent.Set();
                if (name == connectedSp && Equals(value, true))
                    connectedSent.Set();
            };

            TempConfigStore store = new TempConfigStore();
            OCPPComponent ocpp = Start(port, facade, store);
            ClientWebSocket socket = null;
            CancellationTokenSource stop = new CancellationTokenSource(TimeSpan.FromMinutes(3));
            try
            {
                socket = Connect(port, "CP-4711", stop.Token);

                // The station answers whatever the central system asks, and hands on the answers
                // to its own calls.
                BlockingCollection<JArray> results = new BlockingCollection<JArray>();
                Task.Run(() => Receive(socket, results, stop.Token));

                Send(socket, new JArray(2, "boot-1", "BootNotification", new JObject { ["chargePointVendor"] = "Test", ["chargePointModel"] = "Wallbox", ["chargePointSerialNumber"] = "SN-1" }), stop.Token);
                JArray boot = Await(results, "boot-1");
                Assert.That((string)boot[2]["status"], Is.EqualTo("Accepted"));
                Assert.That(connectedSent.Wait(TimeoutMs), Is.True, "the station was not marked connected");

                // Meter values count only while the connector charges.
                Send(socket, new JArray(2, "status-1", "StatusNotification", new JObject
                {
                    ["connectorId"] = 1, ["errorCode"] = "NoError", ["status"] = "Charging",
                }), stop.Token);
                Await(results, "status-1");

                Send(socket, new JArray(2, "meter-1", "MeterValues", new JObject
                {
                    ["connectorId"] = 1,
                    ["meterValue"] = new JArray(new JObject
                    {
                        ["timestamp"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"),
                        // The optional fields (context, format, phase, location) are left out.
                        ["sampledValue"] = new JArray(new JObject { ["value"] = "3680", ["measurand"] = "Power.Active.Import", ["unit"] = "W" }),
                    }),
                }), stop.Token);
                Await(results, "meter-1");
                Assert.That(powerSent.Wait(TimeoutMs), Is.True, "the meter value did not reach " + powerSp);
                Assert.That(Convert.ToDouble(facade.SentOn(powerSp).Find(v => v != null && Convert.ToDouble(v) != 0)), Is.EqualTo(3680.0));
            }
            finally
            {
                stop.Cancel();
                socket?.Abort();
                socket?.Dispose();
                ComponentRun.Stop(ocpp);
                store.Dispose();
            }
        }

        [Test]
        public void ADcStationsMeasuredInletVoltagesGiveTheGridCurrent()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string voltageSp = Sydefen.Definitions.OCPP.HelperFunctions.GetMeterSpNameFromChannelName("Garage", 1, "L1N", "Voltage");
            string currentSp = Sydefen.Definitions.OCPP.HelperFunctions.GetMeterSpNameFromChannelName("Garage", 1, "N", "Current_Import");
            RecordingFacade facade = new RecordingFacade();
            ManualResetEventSlim currentSent = new ManualResetEventSlim();
            facade.ValueSent += (name, value) =>
            {
                if (name == currentSp && value != null && Convert.ToDouble(value) != 0)
                    currentSent.Set();
            };
            TempConfigStore store = new TempConfigStore();
            OCPPComponent ocpp = Start(port, facade, store, station => station.ExtendedSettings = new OcppExtendedSettings { ConvertDC2AC = true });
            ClientWebSocket socket = null;
            CancellationTokenSource stop = new CancellationTokenSource(TimeSpan.FromMinutes(3));
            try
            {
                socket = Connect(port, "CP-4711", stop.Token);
                BlockingCollection<JArray> results = new BlockingCollection<JArray>();
                Task.Run(() => Receive(socket, results, stop.Token));
                Send(socket, new JArray(2, "boot-1", "BootNotification", new JObject { ["chargePointVendor"] = "Test", ["chargePointModel"] = "DC", ["chargePointSerialNumber"] = "SN-1" }), stop.Token);
                Await(results, "boot-1");
                Send(socket, new JArray(2, "status-1", "StatusNotification", new JObject
                {
                    ["connectorId"] = 1, ["errorCode"] = "NoError", ["status"] = "Charging",
                }), stop.Token);
                Await(results, "status-1");

                // The car takes 10000 W DC; the grid side measures 240 V on each phase.
                JArray sampled = new JArray(new JObject { ["value"] = "10000", ["measurand"] = "Power.Active.Import", ["unit"] = "W", ["location"] = "EV" });
                foreach (string phase in new[] { "L1", "L2", "L3" })
                    sampled.Add(new JObject { ["value"] = "240", ["measurand"] = "Voltage", ["unit"] = "V", ["location"] = "Inlet", ["phase"] = phase });
                Send(socket, new JArray(2, "meter-1", "MeterValues", new JObject
                {
                    ["connectorId"] = 1,
                    ["meterValue"] = new JArray(new JObject { ["timestamp"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"), ["sampledValue"] = sampled }),
                }), stop.Token);
                Await(results, "meter-1");
                Assert.That(currentSent.Wait(TimeoutMs), Is.True, "no grid current reached " + currentSp);

                // 10000 W / 0.95 / 240 V / 3 phases = 14.6 A; the measured voltage stays.
                Assert.That(Convert.ToDouble(facade.SentOn(currentSp).Last(v => v != null && Convert.ToDouble(v) != 0)), Is.EqualTo(14.6));
                Assert.That(Convert.ToDouble(facade.SentOn(voltageSp).Last()), Is.EqualTo(240.0));
            }
            finally
            {
                stop.Cancel();
                socket?.Abort();
                socket?.Dispose();
                ComponentRun.Stop(ocpp);
                store.Dispose();
            }
        }

        [Test]
        public void AStationThatIsNotConfiguredIsListedAsUnknown()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            RecordingFacade facade = new RecordingFacade();
            ManualResetEventSlim listed = new ManualResetEventSlim();
            facade.ValueSent += (name, value) =>
            {
                if (name == "UnknownStations" && value is string && ((string)value).Contains("CP-0815"))
                    listed.Set();
            };
            TempConfigStore store = new TempConfigStore();
            OCPPComponent ocpp = Start(port, facade, store);
            ClientWebSocket socket = null;
            CancellationTokenSource stop = new CancellationTokenSource(TimeSpan.FromMinutes(3));
            try
            {
                socket = Connect(port, "CP-0815", stop.Token);
                Assert.That(listed.Wait(TimeoutMs), Is.True, "the station was not listed as unknown");
                Assert.That(facade.SentOn(Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName("Garage", "SpNameSuffixConnected")), Has.No.Member(true));
            }
            finally
            {
                stop.Cancel();
                socket?.Abort();
                socket?.Dispose();
                ComponentRun.Stop(ocpp);
                store.Dispose();
            }
        }

        [Test]
        public void ATagRemovedFromTheUsersLeavesTheStationsLocalList()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            RecordingFacade facade = new RecordingFacade();
            ManualResetEventSlim connectedSent = new ManualResetEventSlim();
            SemaphoreSlim syncDone = new SemaphoreSlim(0);
            facade.ValueSent += (name, value) =>
            {
                if (name == Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName("Garage", "SpNameSuffixConnected") && Equals(value, true))
                    connectedSent.Set();
                if (name == "SyncListWithAllStationsRunning" && Equals(value, false))
                    syncDone.Release();
            };
            TempConfigStore store = new TempConfigStore();
            OCPPComponent ocpp = Start(port, facade, store);
            ClientWebSocket socket = null;
            CancellationTokenSource stop = new CancellationTokenSource(TimeSpan.FromMinutes(3));
            try
            {
                socket = Connect(port, "CP-4711", stop.Token);
                BlockingCollection<JArray> results = new BlockingCollection<JArray>();
                BlockingCollection<JArray> calls = new BlockingCollection<JArray>();
                // The station reports list version 7, so every sync compares the lists.
                Task.Run(() => Receive(socket, results, stop.Token, calls, 7));
                Send(socket, new JArray(2, "boot-1", "BootNotification", new JObject { ["chargePointVendor"] = "Test", ["chargePointModel"] = "Wallbox", ["chargePointSerialNumber"] = "SN-1" }), stop.Token);
                Await(results, "boot-1");
                Assert.That(connectedSent.Wait(TimeoutMs), Is.True, "the station was not marked connected");
                ocpp._Property_Channels.Values[0].ExtendedSettingsToUse.SyncListToStation = true;

                while (syncDone.Wait(0)) { }
                ComponentRun.Set(ocpp, "Users", Users("TAG-A", "TAG-B"));
                ComponentRun.Receive(ocpp, "SyncListWithAllStations", true);
                Assert.That(AwaitLocalList(calls), Is.EquivalentTo(new[] { "TAG-A", "TAG-B" }));
                Assert.That(syncDone.Wait(TimeoutMs), Is.True, "the first sync did not end");

                // TAG-B's user is deleted; the station must be sent the list without it.
                ComponentRun.Set(ocpp, "Users", Users("TAG-A"));
                ComponentRun.Receive(ocpp, "SyncListWithAllStations", true);
                Assert.That(AwaitLocalList(calls), Is.EquivalentTo(new[] { "TAG-A" }));
            }
            finally
            {
                stop.Cancel();
                socket?.Abort();
                socket?.Dispose();
                ComponentRun.Stop(ocpp);
                store.Dispose();
            }
        }

        [Test]
        public void TheLimitsRestoredAfterPreparationStayWhileTheConnectorCharges()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            RecordingFacade facade = new RecordingFacade();
            ManualResetEventSlim connectedSent = new ManualResetEventSlim();
            BlockingCollection<string> statuses = new BlockingCollection<string>();
            facade.ValueSent += (name, value) =>
            {
                if (name == Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName("Garage", "SpNameSuffixConnected") && Equals(value, true))
                    connectedSent.Set();
                for (int c = 0; c <= 1; c++)
                {
                    if (name == Sydefen.Definitions.OCPP.HelperFunctions.GetStatusSpNameFromChannelName("Garage", c, "SpNameSuffixStatus"))
                        statuses.Add(c + ":" + value);
                }
            };
            TempConfigStore store = new TempConfigStore();
            OCPPComponent ocpp = Start(port, facade, store);
            ClientWebSocket socket = null;
            CancellationTokenSource stop = new CancellationTokenSource(TimeSpan.FromMinutes(3));
            try
            {
                socket = Connect(port, "CP-4711", stop.Token);
                BlockingCollection<JArray> results = new BlockingCollection<JArray>();
                Task.Run(() => Receive(socket, results, stop.Token));
                Send(socket, new JArray(2, "boot-1", "BootNotification", new JObject { ["chargePointVendor"] = "Test", ["chargePointModel"] = "Wallbox", ["chargePointSerialNumber"] = "SN-1" }), stop.Token);
                Await(results, "boot-1");
                Assert.That(connectedSent.Wait(TimeoutMs), Is.True, "the station was not marked connected");

                // The station may take up to 32 A and is limited to 16 A; while a connector
                // prepares, the limit is raised to 32 A and restored once it charges.
                OCPPChannel station = ocpp._Property_Channels.Values[0];
                station.ExtendedSettingsToUse.SendMaxCurrentOnPreperation = true;
                station.MaxCurrent = 32;
                station.SetMaxCurrent(0, 16);
                station.SetMaxCurrent(1, 16);
                // Reports are handled one after the other on tasks of their own: a report's status
                // is published only after the report before it was handled completely.
                string[] reports = { "1:Preparing", "1:Charging", "0:Available", "0:Unavailable" };
                foreach (string report in reports)
                {
                    string[] parts = report.Split(':');
                    Send(socket, new JArray(2, report, "StatusNotification", new JObject { ["connectorId"] = int.Parse(parts[0]), ["errorCode"] = "NoError", ["status"] = parts[1] }), stop.Token);
                    Await(results, report);
                    string status;
                    do
                    {
                        Assert.That(statuses.TryTake(out status, TimeoutMs), Is.True, "no status published for " + report);
                    }
                    while (status != report);
                }

                // The station's later reports while the connector charges keep the restored limit.
                Assert.That(station.GetMaxCurrent(0), Is.EqualTo(16.0));
            }
            finally
            {
                stop.Cancel();
                socket?.Abort();
                socket?.Dispose();
                ComponentRun.Stop(ocpp);
                store.Dispose();
            }
        }

        [Test]
        public void APendingTransactionIsResumedWhenTheStationReconnectsWithoutALocalList()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            RecordingFacade facade = new RecordingFacade();
            TempConfigStore store = new TempConfigStore();
            OCPPComponent ocpp = Start(port, facade, store);
            ClientWebSocket socket = null;
            CancellationTokenSource stop = new CancellationTokenSource(TimeSpan.FromMinutes(3));
            try
            {
                // Connector 1 still had a transaction pending for TAG-A; the station reports no
                // LocalAuthListEnabled key (its local list is off) while the component waits for
                // its local list by default.
                ocpp._Property_Channels.Values[0].Connectors[1].CurrentIdTag = "TAG-A";
                socket = Connect(port, "CP-4711", stop.Token);
                BlockingCollection<JArray> results = new BlockingCollection<JArray>();
                BlockingCollection<JArray> calls = new BlockingCollection<JArray>();
                Task.Run(() => Receive(socket, results, stop.Token, calls));

                JArray call;
                do
                {
                    Assert.That(calls.TryTake(out call, TimeoutMs), Is.True, "the transaction was not resumed");
                }
                while ((string)call[2] != "RemoteStartTransaction");
                Assert.That((string)call[3]["idTag"], Is.EqualTo("TAG-A"));
                Assert.That((int)call[3]["connectorId"], Is.EqualTo(1));
            }
            finally
            {
                stop.Cancel();
                socket?.Abort();
                socket?.Dispose();
                ComponentRun.Stop(ocpp);
                store.Dispose();
            }
        }

        private static Sydefen.Definitions.Common.IdTagChannelList Users(params string[] idTags)
        {
            Sydefen.Definitions.Common.IdTagChannelList users = new Sydefen.Definitions.Common.IdTagChannelList();
            for (int i = 0; i < idTags.Length; i++)
            {
                users.Add(idTags[i], new Sydefen.Definitions.Common.IdTagChannel { ID = i, Name = idTags[i], IdTag = idTags[i] });
            }
            return users;
        }

        /// <summary>
        /// The id tags of the next local list the central system sends the station.
        /// </summary>
        private static string[] AwaitLocalList(BlockingCollection<JArray> calls)
        {
            JArray call;
            while (calls.TryTake(out call, TimeoutMs))
            {
                if ((string)call[2] == "SendLocalList")
                {
                    JArray list = (JArray)call[3]["localAuthorizationList"] ?? new JArray();
                    return list.Select(entry => (string)entry["idTag"]).ToArray();
                }
            }
            Assert.Fail("no local list was sent");
            return null;
        }

        /// <summary>
        /// The component with the station "Garage" (CP-4711, one connector, set up further by setUp)
        /// listening on the port, started as the runtime starts it.
        /// </summary>
        private static OCPPComponent Start(int port, RecordingFacade facade, TempConfigStore store, Action<OCPPChannel> setUp = null)
        {
            OCPPComponent ocpp = ComponentRun.Start(new OCPPComponent(), facade, configure: c =>
            {
                c.ConnectToRTConfigDataStore(store.Manager);
                OCPPChannel station = new OCPPChannel { Name = "Garage", StationId = "CP-4711", NumberOfConenctors = 1, SupportsTriggerMessage = false };
                setUp?.Invoke(station);
                c._Property_Channels.Add(station.GetIdentifier().ToString(), station);
                c._Property_Connection = new ConnectionConfig { LocalIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "/ocpp", Timeout = 10 };
                c._Property_EnableMailer = false;
                c._Property_GeneratePlots = false;
                c._Property_ClearProfilesOnInit = false;
                c._Property_InitializeStations = false;
            });
            // Switching the driver on starts the controller on a task. (The start after all
            // components are on publishes the calendar's outputs first, whose WPF colours Mono
            // cannot load.)
            ComponentRun.Receive(ocpp, "Sp_DriverOnOff", true);
            return ocpp;
        }

        /// <summary>
        /// Connects as the station, trying again while the controller is not listening yet.
        /// </summary>
        private static ClientWebSocket Connect(int port, string stationId, CancellationToken token)
        {
            Uri uri = new Uri("ws://127.0.0.1:" + port + "/ocpp/" + stationId);
            Exception lastError = null;
            for (int attempt = 0; attempt < 60; attempt++)
            {
                ClientWebSocket socket = new ClientWebSocket();
                socket.Options.AddSubProtocol("ocpp1.6");
                try
                {
                    if (socket.ConnectAsync(uri, token).Wait(TimeoutMs) && socket.State == WebSocketState.Open)
                        return socket;
                }
                catch (AggregateException e)
                {
                    lastError = e.InnerException;
                }
                socket.Dispose();
                Thread.Sleep(500);
            }
            Assert.Fail("the station could not connect: " + lastError);
            return null;
        }

        private static JArray Await(BlockingCollection<JArray> results, string id)
        {
            JArray frame;
            while (results.TryTake(out frame, TimeoutMs))
            {
                if ((string)frame[1] == id)
                    return frame;
            }
            Assert.Fail("no answer to " + id);
            return null;
        }

        private static void Send(ClientWebSocket socket, JArray frame, CancellationToken token)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(frame.ToString(Newtonsoft.Json.Formatting.None));
            lock (socket)
            {
                socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, token).Wait(TimeoutMs);
            }
        }

        private static void Receive(ClientWebSocket socket, BlockingCollection<JArray> results, CancellationToken token, BlockingCollection<JArray> calls = null, int localListVersion = 0)
        {
            byte[] buffer = new byte[65536];
            try
            {
                while (socket.State == WebSocketState.Open && !token.IsCancellationRequested)
                {
                    StringBuilder text = new StringBuilder();
                    WebSocketReceiveResult part;
                    do
                    {
                        part = socket.ReceiveAsync(new ArraySegment<byte>(buffer), token).Result;
                        text.Append(Encoding.UTF8.GetString(buffer, 0, part.Count));
                    }
                    while (!part.EndOfMessage && part.MessageType != WebSocketMessageType.Close);
                    if (part.MessageType == WebSocketMessageType.Close)
                        return;
                    JArray frame = JArray.Parse(text.ToString());
                    if ((int)frame[0] == 2)
                    {
                        // A call of the central system: GetConfiguration gets no keys, the local
                        // list version is localListVersion, everything else is accepted.
                        calls?.Add(frame);
                        string action = (string)frame[2];
                        JObject answer = action == "GetConfiguration" ? new JObject { ["configurationKey"] = new JArray() }
                            : action == "GetLocalListVersion" ? new JObject { ["listVersion"] = localListVersion }
                            : new JObject { ["status"] = "Accepted" };
                        Send(socket, new JArray(3, frame[1], answer), token);
                    }
                    else
                    {
                        results.Add(frame);
                    }
                }
            }
            catch (Exception)
            {
                // the socket is closed at the end of the test
            }
        }
    }
}
