// Stand-in for MQTTnet (MQTTnet.Server): the MQTT broker. It listens on a plain endpoint (default port 1883)
// and/or a TLS endpoint (default 8883), lets the connection validator accept or refuse each CONNECT, keeps a session
// per client id (subscriptions survive for non-clean sessions when persistent sessions are on), runs the
// subscription and application message interceptors, delivers messages to matching subscriptions with QoS 0-2,
// keeps retained messages (saved by the storage), publishes the will of clients that vanish, and reports connects,
// disconnects, (un)subscriptions and received messages through its handlers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Receiving;
using MQTTnet.Implementations;
using MQTTnet.Protocol;

namespace MQTTnet.Server
{
    public interface IMqttServerStorage
    {
        Task SaveRetainedMessagesAsync(IList<MqttApplicationMessage> messages);
        Task<IList<MqttApplicationMessage>> LoadRetainedMessagesAsync();
    }

    public class MqttConnectionValidatorContext
    {
        internal MqttConnectionValidatorContext(string clientId, string username, byte[] password, string endpoint, bool cleanSession, MqttApplicationMessage will)
        {
            ClientId = clientId; Username = username; RawPassword = password; Endpoint = endpoint; CleanSession = cleanSession; WillMessage = will;
            ReturnCode = MqttConnectReturnCode.ConnectionAccepted;
        }

        public string ClientId { get; private set; }
        public string Username { get; private set; }
        public byte[] RawPassword { get; private set; }
        public string Password { get { return RawPassword == null ? null : Encoding.UTF8.GetString(RawPassword); } }
        /// <summary>Remote address and port of the client.</summary>
        public string Endpoint { get; private set; }
        public bool CleanSession { get; private set; }
        public MqttApplicationMessage WillMessage { get; private set; }
        public MqttConnectReturnCode ReturnCode { get; set; }
    }

    public class MqttSubscriptionInterceptorContext
    {
        internal MqttSubscriptionInterceptorContext(string clientId, TopicFilter topicFilter) { ClientId = clientId; TopicFilter = topicFilter; AcceptSubscription = true; }
        public string ClientId { get; private set; }
        public TopicFilter TopicFilter { get; set; }
        public bool AcceptSubscription { get; set; }
        public bool CloseConnection { get; set; }
    }

    public class MqttApplicationMessageInterceptorContext
    {
        internal MqttApplicationMessageInterceptorContext(string clientId, MqttApplicationMessage message) { ClientId = clientId; ApplicationMessage = message; AcceptPublish = true; }
        public string ClientId { get; private set; }
        public MqttApplicationMessage ApplicationMessage { get; set; }
        public bool AcceptPublish { get; set; }
        public bool CloseConnection { get; set; }
    }

    public interface IMqttServerConnectionValidator { Task ValidateConnectionAsync(MqttConnectionValidatorContext context); }
    public interface IMqttServerSubscriptionInterceptor { Task InterceptSubscriptionAsync(MqttSubscriptionInterceptorContext context); }
    public interface IMqttServerApplicationMessageInterceptor { Task InterceptApplicationMessagePublishAsync(MqttApplicationMessageInterceptorContext context); }

    internal sealed class ValidatorDelegate : IMqttServerConnectionValidator
    {
        private readonly Action<MqttConnectionValidatorContext> _a;
        public ValidatorDelegate(Action<MqttConnectionValidatorContext> a) { _a = a; }
        public Task ValidateConnectionAsync(MqttConnectionValidatorContext c) { _a(c); return Task.FromResult(0); }
    }

    internal sealed class SubscriptionInterceptorDelegate : IMqttServerSubscriptionInterceptor
    {
        private readonly Action<MqttSubscriptionInterceptorContext> _a;
        public SubscriptionInterceptorDelegate(Action<MqttSubscriptionInterceptorContext> a) { _a = a; }
        public Task InterceptSubscriptionAsync(MqttSubscriptionInterceptorContext c) { _a(c); return Task.FromResult(0); }
    }

    internal sealed class MessageInterceptorDelegate : IMqttServerApplicationMessageInterceptor
    {
        private readonly Action<MqttApplicationMessageInterceptorContext> _a;
        public MessageInterceptorDelegate(Action<MqttApplicationMessageInterceptorContext> a) { _a = a; }
        public Task InterceptApplicationMessagePublishAsync(MqttApplicationMessageInterceptorContext c) { _a(c); return Task.FromResult(0); }
    }

    public class MqttServerTcpEndpointOptions
    {
        public bool IsEnabled { get; set; }
        public IPAddress BoundInterNetworkAddress { get; set; } = IPAddress.Any;
        public int Port { get; set; }
    }

    public class MqttServerTlsTcpEndpointOptions : MqttServerTcpEndpointOptions
    {
        public byte[] Certificate { get; set; }
        public string CertificatePassword { get; set; }
        public SslProtocols SslProtocol { get; set; } = SslProtocols.Tls12;
    }

    public interface IMqttServerOptions
    {
        string ClientId { get; }
        bool EnablePersistentSessions { get; }
        int MaxPendingMessagesPerClient { get; }
        TimeSpan DefaultCommunicationTimeout { get; }
        MqttServerTcpEndpointOptions DefaultEndpointOptions { get; }
        MqttServerTlsTcpEndpointOptions TlsEndpointOptions { get; }
        IMqttServerStorage Storage { get; }
        IMqttServerConnectionValidator ConnectionValidator { get; }
        IMqttServerSubscriptionInterceptor SubscriptionInterceptor { get; }
        IMqttServerApplicationMessageInterceptor ApplicationMessageInterceptor { get; }
    }

    public class MqttServerOptions : IMqttServerOptions
    {
        public string ClientId { get; set; } = "server";
        public bool EnablePersistentSessions { get; set; }
        public int MaxPendingMessagesPerClient { get; set; } = 250;
        public TimeSpan DefaultCommunicationTimeout { get; set; } = TimeSpan.FromSeconds(15);
        public MqttServerTcpEndpointOptions DefaultEndpointOptions { get; } = new MqttServerTcpEndpointOptions { IsEnabled = true, Port = 1883 };
        public MqttServerTlsTcpEndpointOptions TlsEndpointOptions { get; } = new MqttServerTlsTcpEndpointOptions { IsEnabled = false, Port = 8883 };
        public IMqttServerStorage Storage { get; set; }
        public IMqttServerConnectionValidator ConnectionValidator { get; set; }
        public IMqttServerSubscriptionInterceptor SubscriptionInterceptor { get; set; }
        public IMqttServerApplicationMessageInterceptor ApplicationMessageInterceptor { get; set; }
    }

    public class MqttServerOptionsBuilder
    {
        private readonly MqttServerOptions _o = new MqttServerOptions();

        public MqttServerOptionsBuilder WithClientId(string value) { _o.ClientId = value; return this; }
        public MqttServerOptionsBuilder WithPersistentSessions() { _o.EnablePersistentSessions = true; return this; }
        public MqttServerOptionsBuilder WithMaxPendingMessagesPerClient(int value) { _o.MaxPendingMessagesPerClient = value; return this; }
        public MqttServerOptionsBuilder WithDefaultCommunicationTimeout(TimeSpan value) { _o.DefaultCommunicationTimeout = value; return this; }
        public MqttServerOptionsBuilder WithStorage(IMqttServerStorage value) { _o.Storage = value; return this; }
        public MqttServerOptionsBuilder WithDefaultEndpoint() { _o.DefaultEndpointOptions.IsEnabled = true; return this; }
        public MqttServerOptionsBuilder WithoutDefaultEndpoint() { _o.DefaultEndpointOptions.IsEnabled = false; return this; }
        public MqttServerOptionsBuilder WithDefaultEndpointBoundIPAddress(IPAddress value) { _o.DefaultEndpointOptions.BoundInterNetworkAddress = value; return this; }
        public MqttServerOptionsBuilder WithDefaultEndpointPort(int value) { _o.DefaultEndpointOptions.Port = value; return this; }
        public MqttServerOptionsBuilder WithEncryptedEndpoint() { _o.TlsEndpointOptions.IsEnabled = true; return this; }
        public MqttServerOptionsBuilder WithoutEncryptedEndpoint() { _o.TlsEndpointOptions.IsEnabled = false; return this; }
        public MqttServerOptionsBuilder WithEncryptedEndpointBoundIPAddress(IPAddress value) { _o.TlsEndpointOptions.BoundInterNetworkAddress = value; return this; }
        public MqttServerOptionsBuilder WithEncryptedEndpointPort(int value) { _o.TlsEndpointOptions.Port = value; return this; }
        public MqttServerOptionsBuilder WithEncryptionSslProtocol(SslProtocols value) { _o.TlsEndpointOptions.SslProtocol = value; return this; }

        /// <summary>The server certificate as PKCS #12 (.pfx) bytes, with its password if it has one.</summary>
        public MqttServerOptionsBuilder WithEncryptionCertificate(byte[] value, string password = null)
        {
            _o.TlsEndpointOptions.Certificate = value;
            _o.TlsEndpointOptions.CertificatePassword = password;
            return this;
        }

        public MqttServerOptionsBuilder WithConnectionValidator(Action<MqttConnectionValidatorContext> value) { _o.ConnectionValidator = new ValidatorDelegate(value); return this; }
        public MqttServerOptionsBuilder WithConnectionValidator(IMqttServerConnectionValidator value) { _o.ConnectionValidator = value; return this; }
        public MqttServerOptionsBuilder WithSubscriptionInterceptor(Action<MqttSubscriptionInterceptorContext> value) { _o.SubscriptionInterceptor = new SubscriptionInterceptorDelegate(value); return this; }
        public MqttServerOptionsBuilder WithApplicationMessageInterceptor(Action<MqttApplicationMessageInterceptorContext> value) { _o.ApplicationMessageInterceptor = new MessageInterceptorDelegate(value); return this; }

        public IMqttServerOptions Build() { return _o; }
    }

    #region events and handlers

    public class MqttServerClientConnectedEventArgs : EventArgs
    {
        public MqttServerClientConnectedEventArgs(string clientId) { ClientId = clientId; }
        public string ClientId { get; private set; }
    }

    public enum MqttClientDisconnectType { Clean, NotClean, Takeover }

    public class MqttServerClientDisconnectedEventArgs : EventArgs
    {
        public MqttServerClientDisconnectedEventArgs(string clientId, MqttClientDisconnectType type) { ClientId = clientId; DisconnectType = type; }
        public string ClientId { get; private set; }
        public MqttClientDisconnectType DisconnectType { get; private set; }
    }

    public class MqttServerClientSubscribedTopicEventArgs : EventArgs
    {
        public MqttServerClientSubscribedTopicEventArgs(string clientId, TopicFilter topicFilter) { ClientId = clientId; TopicFilter = topicFilter; }
        public string ClientId { get; private set; }
        public TopicFilter TopicFilter { get; private set; }
    }

    public class MqttServerClientUnsubscribedTopicEventArgs : EventArgs
    {
        public MqttServerClientUnsubscribedTopicEventArgs(string clientId, string topicFilter) { ClientId = clientId; TopicFilter = topicFilter; }
        public string ClientId { get; private set; }
        public string TopicFilter { get; private set; }
    }

    public interface IMqttServerClientConnectedHandler { Task HandleClientConnectedAsync(MqttServerClientConnectedEventArgs e); }
    public interface IMqttServerClientDisconnectedHandler { Task HandleClientDisconnectedAsync(MqttServerClientDisconnectedEventArgs e); }
    public interface IMqttServerClientSubscribedTopicHandler { Task HandleClientSubscribedTopicAsync(MqttServerClientSubscribedTopicEventArgs e); }
    public interface IMqttServerClientUnsubscribedTopicHandler { Task HandleClientUnsubscribedTopicAsync(MqttServerClientUnsubscribedTopicEventArgs e); }
    public interface IMqttServerStartedHandler { Task HandleServerStartedAsync(EventArgs e); }
    public interface IMqttServerStoppedHandler { Task HandleServerStoppedAsync(EventArgs e); }

    public class MqttServerClientConnectedHandlerDelegate : IMqttServerClientConnectedHandler
    {
        private readonly Func<MqttServerClientConnectedEventArgs, Task> _h;
        public MqttServerClientConnectedHandlerDelegate(Action<MqttServerClientConnectedEventArgs> h) { _h = e => { h(e); return Task.FromResult(0); }; }
        public MqttServerClientConnectedHandlerDelegate(Func<MqttServerClientConnectedEventArgs, Task> h) { _h = h; }
        public Task HandleClientConnectedAsync(MqttServerClientConnectedEventArgs e) { return _h(e); }
    }

    public class MqttServerClientDisconnectedHandlerDelegate : IMqttServerClientDisconnectedHandler
    {
        private readonly Func<MqttServerClientDisconnectedEventArgs, Task> _h;
        public MqttServerClientDisconnectedHandlerDelegate(Action<MqttServerClientDisconnectedEventArgs> h) { _h = e => { h(e); return Task.FromResult(0); }; }
        public MqttServerClientDisconnectedHandlerDelegate(Func<MqttServerClientDisconnectedEventArgs, Task> h) { _h = h; }
        public Task HandleClientDisconnectedAsync(MqttServerClientDisconnectedEventArgs e) { return _h(e); }
    }

    public class MqttServerClientSubscribedHandlerDelegate : IMqttServerClientSubscribedTopicHandler
    {
        private readonly Func<MqttServerClientSubscribedTopicEventArgs, Task> _h;
        public MqttServerClientSubscribedHandlerDelegate(Action<MqttServerClientSubscribedTopicEventArgs> h) { _h = e => { h(e); return Task.FromResult(0); }; }
        public MqttServerClientSubscribedHandlerDelegate(Func<MqttServerClientSubscribedTopicEventArgs, Task> h) { _h = h; }
        public Task HandleClientSubscribedTopicAsync(MqttServerClientSubscribedTopicEventArgs e) { return _h(e); }
    }

    public class MqttServerClientUnsubscribedTopicHandlerDelegate : IMqttServerClientUnsubscribedTopicHandler
    {
        private readonly Func<MqttServerClientUnsubscribedTopicEventArgs, Task> _h;
        public MqttServerClientUnsubscribedTopicHandlerDelegate(Action<MqttServerClientUnsubscribedTopicEventArgs> h) { _h = e => { h(e); return Task.FromResult(0); }; }
        public MqttServerClientUnsubscribedTopicHandlerDelegate(Func<MqttServerClientUnsubscribedTopicEventArgs, Task> h) { _h = h; }
        public Task HandleClientUnsubscribedTopicAsync(MqttServerClientUnsubscribedTopicEventArgs e) { return _h(e); }
    }

    public class MqttServerStartedHandlerDelegate : IMqttServerStartedHandler
    {
        private readonly Func<EventArgs, Task> _h;
        public MqttServerStartedHandlerDelegate(Action<EventArgs> h) { _h = e => { h(e); return Task.FromResult(0); }; }
        public MqttServerStartedHandlerDelegate(Func<EventArgs, Task> h) { _h = h; }
        public Task HandleServerStartedAsync(EventArgs e) { return _h(e); }
    }

    public class MqttServerStoppedHandlerDelegate : IMqttServerStoppedHandler
    {
        private readonly Func<EventArgs, Task> _h;
        public MqttServerStoppedHandlerDelegate(Action<EventArgs> h) { _h = e => { h(e); return Task.FromResult(0); }; }
        public MqttServerStoppedHandlerDelegate(Func<EventArgs, Task> h) { _h = h; }
        public Task HandleServerStoppedAsync(EventArgs e) { return _h(e); }
    }

    #endregion

    public interface IMqttServer : IDisposable
    {
        bool IsStarted { get; }
        IMqttServerOptions Options { get; }
        IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }
        IMqttServerClientConnectedHandler ClientConnectedHandler { get; set; }
        IMqttServerClientDisconnectedHandler ClientDisconnectedHandler { get; set; }
        IMqttServerClientSubscribedTopicHandler ClientSubscribedTopicHandler { get; set; }
        IMqttServerClientUnsubscribedTopicHandler ClientUnsubscribedTopicHandler { get; set; }
        IMqttServerStartedHandler StartedHandler { get; set; }
        IMqttServerStoppedHandler StoppedHandler { get; set; }
        Task StartAsync(IMqttServerOptions options);
        Task StopAsync();
        Task PublishAsync(MqttApplicationMessage applicationMessage);
        Task<IList<MqttApplicationMessage>> GetRetainedApplicationMessagesAsync();
        Task ClearRetainedApplicationMessagesAsync();
        Task<IList<string>> GetClientIdsAsync();
    }

    public class MqttServer : IMqttServer
    {
        private readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>();
        private readonly Dictionary<string, MqttApplicationMessage> _retained = new Dictionary<string, MqttApplicationMessage>();
        private readonly List<TcpListener> _listeners = new List<TcpListener>();
        private X509Certificate2 _certificate;
        private CancellationTokenSource _cts;

        public bool IsStarted { get; private set; }
        public IMqttServerOptions Options { get; private set; }
        public IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }
        public IMqttServerClientConnectedHandler ClientConnectedHandler { get; set; }
        public IMqttServerClientDisconnectedHandler ClientDisconnectedHandler { get; set; }
        public IMqttServerClientSubscribedTopicHandler ClientSubscribedTopicHandler { get; set; }
        public IMqttServerClientUnsubscribedTopicHandler ClientUnsubscribedTopicHandler { get; set; }
        public IMqttServerStartedHandler StartedHandler { get; set; }
        public IMqttServerStoppedHandler StoppedHandler { get; set; }

        public async Task StartAsync(IMqttServerOptions options)
        {
            if (IsStarted) throw new InvalidOperationException("The server is started already.");
            Options = options ?? new MqttServerOptions();
            _cts = new CancellationTokenSource();
            if (Options.Storage != null)
            {
                IList<MqttApplicationMessage> stored = await Options.Storage.LoadRetainedMessagesAsync().ConfigureAwait(false);
                lock (_retained)
                    foreach (MqttApplicationMessage m in stored ?? new List<MqttApplicationMessage>())
                        if (m != null && m.Topic != null) _retained[m.Topic] = m;
            }
            if (Options.DefaultEndpointOptions.IsEnabled)
                Listen(Options.DefaultEndpointOptions, false);
            if (Options.TlsEndpointOptions.IsEnabled)
            {
                if (Options.TlsEndpointOptions.Certificate == null)
                    throw new InvalidOperationException("The encrypted endpoint needs a certificate.");
                _certificate = new X509Certificate2(Options.TlsEndpointOptions.Certificate, Options.TlsEndpointOptions.CertificatePassword);
                Listen(Options.TlsEndpointOptions, true);
            }
            IsStarted = true;
            var h = StartedHandler;
            if (h != null) await h.HandleServerStartedAsync(EventArgs.Empty).ConfigureAwait(false);
        }

        private void Listen(MqttServerTcpEndpointOptions endpoint, bool tls)
        {
            var listener = new TcpListener(endpoint.BoundInterNetworkAddress ?? IPAddress.Any, endpoint.Port);
            listener.Start();
            lock (_listeners) _listeners.Add(listener);
            CancellationToken token = _cts.Token;
            Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    TcpClient client;
                    try { client = await listener.AcceptTcpClientAsync().ConfigureAwait(false); }
                    catch (Exception) { return; }
                    Task ignored = Task.Run(() => HandleConnectionAsync(client, tls, token));
                }
            });
        }

        public async Task StopAsync()
        {
            if (!IsStarted) return;
            IsStarted = false;
            _cts.Cancel();
            lock (_listeners)
            {
                foreach (TcpListener l in _listeners) { try { l.Stop(); } catch { } }
                _listeners.Clear();
            }
            foreach (Session s in _sessions.Values) s.Close();
            var h = StoppedHandler;
            if (h != null) await h.HandleServerStoppedAsync(EventArgs.Empty).ConfigureAwait(false);
        }

        public void Dispose() { StopAsync().Wait(2000); }

        public Task<IList<string>> GetClientIdsAsync()
        {
            return Task.FromResult<IList<string>>(_sessions.Values.Where(s => s.IsConnected).Select(s => s.ClientId).ToList());
        }

        public Task<IList<MqttApplicationMessage>> GetRetainedApplicationMessagesAsync()
        {
            lock (_retained) return Task.FromResult<IList<MqttApplicationMessage>>(_retained.Values.Select(m => m.Clone()).ToList());
        }

        public async Task ClearRetainedApplicationMessagesAsync()
        {
            lock (_retained) _retained.Clear();
            await SaveRetainedAsync().ConfigureAwait(false);
        }

        /// <summary>Publishes as the server itself (its options' client id).</summary>
        public Task PublishAsync(MqttApplicationMessage applicationMessage)
        {
            if (applicationMessage == null) throw new ArgumentNullException("applicationMessage");
            return DispatchAsync(Options == null ? "server" : Options.ClientId, applicationMessage.Clone());
        }

        private async Task SaveRetainedAsync()
        {
            IMqttServerStorage storage = Options == null ? null : Options.Storage;
            if (storage == null) return;
            List<MqttApplicationMessage> copy;
            lock (_retained) copy = _retained.Values.ToList();
            try { await storage.SaveRetainedMessagesAsync(copy).ConfigureAwait(false); } catch (Exception) { }
        }

        /// <summary>Interceptor, retained store, subscribers, received handler.</summary>
        internal async Task<bool> DispatchAsync(string senderId, MqttApplicationMessage message)
        {
            IMqttServerApplicationMessageInterceptor interceptor = Options.ApplicationMessageInterceptor;
            if (interceptor != null)
            {
                var context = new MqttApplicationMessageInterceptorContext(senderId, message);
                await interceptor.InterceptApplicationMessagePublishAsync(context).ConfigureAwait(false);
                if (!context.AcceptPublish || context.ApplicationMessage == null) return !context.CloseConnection;
                message = context.ApplicationMessage;
            }
            if (message.Retain)
            {
                lock (_retained)
                {
                    if (message.Payload == null || message.Payload.Length == 0) _retained.Remove(message.Topic);
                    else _retained[message.Topic] = message.Clone();
                }
                await SaveRetainedAsync().ConfigureAwait(false);
            }
            foreach (Session s in _sessions.Values)
            {
                MqttQualityOfServiceLevel? granted = s.Match(message.Topic);
                if (granted.HasValue)
                {
                    MqttApplicationMessage copy = message.Clone();
                    copy.Retain = false;
                    copy.QualityOfServiceLevel = (MqttQualityOfServiceLevel)Math.Min((int)granted.Value, (int)message.QualityOfServiceLevel);
                    s.Enqueue(copy);
                }
            }
            var h = ApplicationMessageReceivedHandler;
            if (h != null)
            {
                try { await h.HandleApplicationMessageReceivedAsync(new MqttApplicationMessageReceivedEventArgs(senderId, message)).ConfigureAwait(false); }
                catch (Exception) { }
            }
            return true;
        }

        private async Task HandleConnectionAsync(TcpClient client, bool tls, CancellationToken token)
        {
            string endpoint = client.Client.RemoteEndPoint.ToString();
            Stream stream = client.GetStream();
            PacketChannel channel = null;
            Session session = null;
            bool clean = false;
            try
            {
                if (tls)
                {
                    var ssl = new SslStream(stream, false);
                    await ssl.AuthenticateAsServerAsync(_certificate, false, Options.TlsEndpointOptions.SslProtocol, false).ConfigureAwait(false);
                    stream = ssl;
                }
                channel = new PacketChannel(stream);
                Packet connect;
                using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(token))
                {
                    timeout.CancelAfter(Options.DefaultCommunicationTimeout);
                    connect = await channel.ReadAsync(timeout.Token).ConfigureAwait(false);
                }
                if (connect == null || connect.Type != PacketType.Connect) { channel.Dispose(); return; }

                string protocol = connect.ReadString();
                byte level = connect.ReadByte();
                byte flags = connect.ReadByte();
                int keepAlive = connect.ReadUInt16();
                string clientId = connect.ReadString();
                MqttApplicationMessage will = null;
                if ((flags & 0x04) != 0)
                    will = new MqttApplicationMessage { Topic = connect.ReadString(), Payload = connect.ReadBinary(), QualityOfServiceLevel = (MqttQualityOfServiceLevel)((flags >> 3) & 3), Retain = (flags & 0x20) != 0 };
                string username = (flags & 0x80) != 0 ? connect.ReadString() : null;
                byte[] password = (flags & 0x40) != 0 ? connect.ReadBinary() : null;
                bool cleanSession = (flags & 0x02) != 0;

                var context = new MqttConnectionValidatorContext(clientId.Length == 0 ? null : clientId, username, password, endpoint, cleanSession, will);
                if (!((protocol == "MQTT" && level == 4) || (protocol == "MQIsdp" && level == 3)))
                    context.ReturnCode = MqttConnectReturnCode.ConnectionRefusedUnacceptableProtocolVersion;
                else if (clientId.Length == 0 && !cleanSession)
                    context.ReturnCode = MqttConnectReturnCode.ConnectionRefusedIdentifierRejected;
                else if (Options.ConnectionValidator != null)
                    await Options.ConnectionValidator.ValidateConnectionAsync(context).ConfigureAwait(false);
                if (context.ReturnCode != MqttConnectReturnCode.ConnectionAccepted)
                {
                    await channel.WriteAsync(new PacketBuilder().Byte(0).Byte((int)context.ReturnCode).Build(PacketType.ConnAck, 0)).ConfigureAwait(false);
                    channel.Dispose();
                    return;
                }
                if (clientId.Length == 0) clientId = Guid.NewGuid().ToString("N");

                bool sessionPresent = false;
                session = _sessions.AddOrUpdate(clientId,
                    id => new Session(this, id),
                    (id, existing) =>
                    {
                        existing.TakeOver();
                        if (cleanSession || !Options.EnablePersistentSessions) return new Session(this, id);
                        sessionPresent = true;
                        return existing;
                    });
                session.Attach(channel, will, Options.MaxPendingMessagesPerClient);
                await channel.WriteAsync(new PacketBuilder().Byte(sessionPresent ? 1 : 0).Byte(0).Build(PacketType.ConnAck, 0)).ConfigureAwait(false);
                var connected = ClientConnectedHandler;
                if (connected != null) await connected.HandleClientConnectedAsync(new MqttServerClientConnectedEventArgs(clientId)).ConfigureAwait(false);

                clean = await session.RunAsync(keepAlive, token).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (channel != null) channel.Dispose();
                else client.Close();
            }
            if (session != null)
            {
                bool takenOver = session.WasTakenOver;
                MqttApplicationMessage will = session.Detach(channel, clean);
                if (!clean && !takenOver && will != null && IsStarted)
                {
                    try { await DispatchAsync(session.ClientId, will).ConfigureAwait(false); } catch (Exception) { }
                }
                Session current;
                if ((!Options.EnablePersistentSessions || session.CleanSessionRequested) && _sessions.TryGetValue(session.ClientId, out current) && current == session)
                    ((IDictionary<string, Session>)_sessions).Remove(new KeyValuePair<string, Session>(session.ClientId, session));
                var disconnected = ClientDisconnectedHandler;
                if (disconnected != null)
                {
                    try
                    {
                        await disconnected.HandleClientDisconnectedAsync(new MqttServerClientDisconnectedEventArgs(session.ClientId,
                            takenOver ? MqttClientDisconnectType.Takeover : clean ? MqttClientDisconnectType.Clean : MqttClientDisconnectType.NotClean)).ConfigureAwait(false);
                    }
                    catch (Exception) { }
                }
            }
        }

        internal async Task<byte> SubscribeAsync(Session session, TopicFilter filter)
        {
            IMqttServerSubscriptionInterceptor interceptor = Options.SubscriptionInterceptor;
            if (interceptor != null)
            {
                var context = new MqttSubscriptionInterceptorContext(session.ClientId, filter);
                await interceptor.InterceptSubscriptionAsync(context).ConfigureAwait(false);
                if (context.CloseConnection) session.Close();
                if (!context.AcceptSubscription) return 0x80;
                filter = context.TopicFilter ?? filter;
            }
            session.AddSubscription(filter);
            var h = ClientSubscribedTopicHandler;
            if (h != null)
            {
                try { await h.HandleClientSubscribedTopicAsync(new MqttServerClientSubscribedTopicEventArgs(session.ClientId, filter)).ConfigureAwait(false); }
                catch (Exception) { }
            }
            List<MqttApplicationMessage> retained;
            lock (_retained) retained = _retained.Values.Where(m => MqttTopicFilterComparer.IsMatch(m.Topic, filter.Topic)).Select(m => m.Clone()).ToList();
            foreach (MqttApplicationMessage m in retained)
            {
                m.QualityOfServiceLevel = (MqttQualityOfServiceLevel)Math.Min((int)m.QualityOfServiceLevel, (int)filter.QualityOfServiceLevel);
                m.Retain = true;
                session.Enqueue(m);
            }
            return (byte)filter.QualityOfServiceLevel;
        }

        internal async Task UnsubscribeAsync(Session session, string topic)
        {
            session.RemoveSubscription(topic);
            var h = ClientUnsubscribedTopicHandler;
            if (h != null)
            {
                try { await h.HandleClientUnsubscribedTopicAsync(new MqttServerClientUnsubscribedTopicEventArgs(session.ClientId, topic)).ConfigureAwait(false); }
                catch (Exception) { }
            }
        }
    }

    /// <summary>A client's session: its subscriptions, the queue of messages for it, and the connection it is on.</summary>
    internal sealed class Session
    {
        private readonly MqttServer _server;
        private readonly Dictionary<string, MqttQualityOfServiceLevel> _subscriptions = new Dictionary<string, MqttQualityOfServiceLevel>();
        private readonly Queue<MqttApplicationMessage> _queue = new Queue<MqttApplicationMessage>();
        private readonly SemaphoreSlim _signal = new SemaphoreSlim(0);
        private readonly HashSet<ushort> _incomingQos2 = new HashSet<ushort>();
        private PacketChannel _channel;
        private MqttApplicationMessage _will;
        private int _maxPending;
        private int _nextPacketId;

        public Session(MqttServer server, string clientId) { _server = server; ClientId = clientId; }

        public string ClientId { get; private set; }
        public bool IsConnected { get { return _channel != null; } }
        public bool WasTakenOver { get; private set; }
        public bool CleanSessionRequested { get; private set; }

        public void Attach(PacketChannel channel, MqttApplicationMessage will, int maxPending)
        {
            _channel = channel;
            _will = will;
            _maxPending = Math.Max(1, maxPending);
            WasTakenOver = false;
        }

        /// <summary>Leaves the connection; the will to publish, unless the client said goodbye.</summary>
        public MqttApplicationMessage Detach(PacketChannel channel, bool clean)
        {
            // A session taken over by a new connection of the same client keeps that new connection.
            if (_channel != channel) return null;
            _channel = null;
            _signal.Release();
            MqttApplicationMessage will = clean ? null : _will;
            _will = null;
            return will;
        }

        public void TakeOver()
        {
            WasTakenOver = true;
            Close();
        }

        public void Close()
        {
            PacketChannel c = _channel;
            if (c != null) c.Dispose();
        }

        public void AddSubscription(TopicFilter filter) { lock (_subscriptions) _subscriptions[filter.Topic] = filter.QualityOfServiceLevel; }
        public void RemoveSubscription(string topic) { lock (_subscriptions) _subscriptions.Remove(topic); }

        /// <summary>The highest QoS of the subscriptions matching a topic; null if none matches.</summary>
        public MqttQualityOfServiceLevel? Match(string topic)
        {
            lock (_subscriptions)
            {
                MqttQualityOfServiceLevel? best = null;
                foreach (var s in _subscriptions)
                    if (MqttTopicFilterComparer.IsMatch(topic, s.Key) && (!best.HasValue || s.Value > best.Value))
                        best = s.Value;
                return best;
            }
        }

        public void Enqueue(MqttApplicationMessage message)
        {
            lock (_queue)
            {
                if (_queue.Count >= _maxPending && _maxPending > 0) _queue.Dequeue();
                _queue.Enqueue(message);
            }
            _signal.Release();
        }

        /// <summary>Serves the connection until it ends; true if the client sent DISCONNECT.</summary>
        public async Task<bool> RunAsync(int keepAliveSeconds, CancellationToken token)
        {
            PacketChannel channel = _channel;
            Task sender = Task.Run(() => SendLoop(channel, token));
            TimeSpan limit = keepAliveSeconds > 0 ? TimeSpan.FromSeconds(keepAliveSeconds * 1.5) : Timeout.InfiniteTimeSpan;
            while (!token.IsCancellationRequested && _channel == channel)
            {
                Packet p;
                using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(token))
                {
                    if (limit != Timeout.InfiniteTimeSpan) timeout.CancelAfter(limit);
                    try { p = await channel.ReadAsync(timeout.Token).ConfigureAwait(false); }
                    catch (OperationCanceledException) { return false; }
                }
                if (p == null) return false;
                switch (p.Type)
                {
                    case PacketType.Publish:
                        ushort id;
                        MqttApplicationMessage m = Codec.ReadPublish(p, out id);
                        bool deliver = true;
                        if (m.QualityOfServiceLevel == MqttQualityOfServiceLevel.ExactlyOnce)
                            lock (_incomingQos2) deliver = _incomingQos2.Add(id);
                        if (deliver && !await _server.DispatchAsync(ClientId, m).ConfigureAwait(false))
                            return false;
                        if (m.QualityOfServiceLevel == MqttQualityOfServiceLevel.AtLeastOnce)
                            await channel.WriteAsync(Codec.IdOnly(PacketType.PubAck, id)).ConfigureAwait(false);
                        else if (m.QualityOfServiceLevel == MqttQualityOfServiceLevel.ExactlyOnce)
                            await channel.WriteAsync(Codec.IdOnly(PacketType.PubRec, id)).ConfigureAwait(false);
                        break;
                    case PacketType.PubRel:
                        ushort rel = p.ReadUInt16();
                        lock (_incomingQos2) _incomingQos2.Remove(rel);
                        await channel.WriteAsync(Codec.IdOnly(PacketType.PubComp, rel)).ConfigureAwait(false);
                        break;
                    case PacketType.PubRec:
                        await channel.WriteAsync(Codec.IdOnly(PacketType.PubRel, p.ReadUInt16())).ConfigureAwait(false);
                        break;
                    case PacketType.PubAck:
                    case PacketType.PubComp:
                        break;
                    case PacketType.Subscribe:
                    {
                        ushort sid = p.ReadUInt16();
                        var codes = new PacketBuilder().UInt16(sid);
                        while (!p.AtEnd)
                        {
                            var filter = new TopicFilter(p.ReadString(), (MqttQualityOfServiceLevel)(p.ReadByte() & 3));
                            codes.Byte(await _server.SubscribeAsync(this, filter).ConfigureAwait(false));
                        }
                        await channel.WriteAsync(codes.Build(PacketType.SubAck, 0)).ConfigureAwait(false);
                        break;
                    }
                    case PacketType.Unsubscribe:
                    {
                        ushort uid = p.ReadUInt16();
                        while (!p.AtEnd) await _server.UnsubscribeAsync(this, p.ReadString()).ConfigureAwait(false);
                        await channel.WriteAsync(Codec.IdOnly(PacketType.UnsubAck, uid)).ConfigureAwait(false);
                        break;
                    }
                    case PacketType.PingReq:
                        await channel.WriteAsync(Codec.Empty(PacketType.PingResp)).ConfigureAwait(false);
                        break;
                    case PacketType.Disconnect:
                        return true;
                    default:
                        return false;   // protocol violation: the connection is dropped
                }
            }
            return false;
        }

        private async Task SendLoop(PacketChannel channel, CancellationToken token)
        {
            try
            {
                while (!token.IsCancellationRequested && _channel == channel)
                {
                    await _signal.WaitAsync(token).ConfigureAwait(false);
                    while (_channel == channel)
                    {
                        MqttApplicationMessage m;
                        lock (_queue) m = _queue.Count > 0 ? _queue.Dequeue() : null;
                        if (m == null) break;
                        int id = Interlocked.Increment(ref _nextPacketId) % 65535;
                        await channel.WriteAsync(Codec.Publish(m, (ushort)(id == 0 ? 1 : id)), token).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
