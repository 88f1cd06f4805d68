// Stand-in for MQTTnet (MQTTnet.Client, .Options, .Connecting, .Receiving, .Disconnecting): the MQTT client. It
// connects over TCP, TLS or WebSocket, keeps the connection alive with PINGREQ, publishes and subscribes with QoS 0,
// 1 and 2 (waiting for the acknowledgements within the communication timeout) and hands received messages to its
// handler.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Receiving;
using MQTTnet.Exceptions;
using MQTTnet.Formatter;
using MQTTnet.Implementations;
using MQTTnet.Protocol;

namespace MQTTnet.Client.Connecting
{
    public class MqttClientAuthenticateResult
    {
        public MqttClientConnectResultCode ResultCode { get; set; }
        public bool IsSessionPresent { get; set; }
    }

    public enum MqttClientConnectResultCode
    {
        Success = 0, UnsupportedProtocolVersion = 1, ClientIdentifierNotValid = 2, ServerUnavailable = 3, BadUserNameOrPassword = 4, NotAuthorized = 5
    }

    public class MqttClientConnectedEventArgs : EventArgs
    {
        public MqttClientConnectedEventArgs(MqttClientAuthenticateResult result) { AuthenticateResult = result; }
        public MqttClientAuthenticateResult AuthenticateResult { get; private set; }
    }

    public interface IMqttClientConnectedHandler { Task HandleConnectedAsync(MqttClientConnectedEventArgs eventArgs); }

    public class MqttClientConnectedHandlerDelegate : IMqttClientConnectedHandler
    {
        private readonly Func<MqttClientConnectedEventArgs, Task> _handler;
        public MqttClientConnectedHandlerDelegate(Action<MqttClientConnectedEventArgs> handler) { _handler = e => { handler(e); return Task.FromResult(0); }; }
        public MqttClientConnectedHandlerDelegate(Func<MqttClientConnectedEventArgs, Task> handler) { _handler = handler; }
        public Task HandleConnectedAsync(MqttClientConnectedEventArgs eventArgs) { return _handler(eventArgs); }
    }

    /// <summary>The broker refused the connection (CONNACK with a return code other than accepted).</summary>
    public class MqttConnectingFailedException : MqttCommunicationException
    {
        public MqttConnectingFailedException(MqttClientAuthenticateResult result)
            : base("Connecting with MQTT server failed (" + result.ResultCode + ").") { Result = result; }
        public MqttClientAuthenticateResult Result { get; private set; }
        public MqttClientConnectResultCode ResultCode { get { return Result.ResultCode; } }
    }
}

namespace MQTTnet.Client.Disconnecting
{
    public class MqttClientDisconnectedEventArgs : EventArgs
    {
        public MqttClientDisconnectedEventArgs(bool clientWasConnected, Exception exception) { ClientWasConnected = clientWasConnected; Exception = exception; }
        public bool ClientWasConnected { get; private set; }
        public Exception Exception { get; private set; }
    }

    public interface IMqttClientDisconnectedHandler { Task HandleDisconnectedAsync(MqttClientDisconnectedEventArgs eventArgs); }

    public class MqttClientDisconnectedHandlerDelegate : IMqttClientDisconnectedHandler
    {
        private readonly Func<MqttClientDisconnectedEventArgs, Task> _handler;
        public MqttClientDisconnectedHandlerDelegate(Action<MqttClientDisconnectedEventArgs> handler) { _handler = e => { handler(e); return Task.FromResult(0); }; }
        public MqttClientDisconnectedHandlerDelegate(Func<MqttClientDisconnectedEventArgs, Task> handler) { _handler = handler; }
        public Task HandleDisconnectedAsync(MqttClientDisconnectedEventArgs eventArgs) { return _handler(eventArgs); }
    }

    public class MqttClientDisconnectOptions { }
}

namespace MQTTnet.Client.Receiving
{
    public interface IMqttApplicationMessageReceivedHandler { Task HandleApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs eventArgs); }

    public class MqttApplicationMessageReceivedHandlerDelegate : IMqttApplicationMessageReceivedHandler
    {
        private readonly Func<MqttApplicationMessageReceivedEventArgs, Task> _handler;
        public MqttApplicationMessageReceivedHandlerDelegate(Action<MqttApplicationMessageReceivedEventArgs> handler) { _handler = e => { handler(e); return Task.FromResult(0); }; }
        public MqttApplicationMessageReceivedHandlerDelegate(Func<MqttApplicationMessageReceivedEventArgs, Task> handler) { _handler = handler; }
        public Task HandleApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs eventArgs) { return _handler(eventArgs); }
    }
}

namespace MQTTnet.Client.Options
{
    public interface IMqttClientOptions
    {
        string ClientId { get; }
        bool CleanSession { get; }
        IMqttClientCredentials Credentials { get; }
        MqttProtocolVersion ProtocolVersion { get; }
        IMqttClientChannelOptions ChannelOptions { get; }
        TimeSpan CommunicationTimeout { get; }
        TimeSpan KeepAlivePeriod { get; }
        MqttApplicationMessage WillMessage { get; }
    }

    public interface IMqttClientCredentials
    {
        string Username { get; }
        byte[] Password { get; }
    }

    public interface IMqttClientChannelOptions
    {
        MqttClientTlsOptions TlsOptions { get; }
    }

    public class MqttClientCredentials : IMqttClientCredentials
    {
        public string Username { get; set; }
        public byte[] Password { get; set; }
    }

    public class MqttClientTlsOptions
    {
        public bool UseTls { get; set; }
        public bool AllowUntrustedCertificates { get; set; }
        public bool IgnoreCertificateChainErrors { get; set; }
        public bool IgnoreCertificateRevocationErrors { get; set; }
        public List<byte[]> Certificates { get; set; }
        public SslProtocols SslProtocol { get; set; } = SslProtocols.Tls12;
        public Func<X509Certificate, X509Chain, SslPolicyErrors, IMqttClientOptions, bool> CertificateValidationCallback { get; set; }
    }

    public class MqttClientTcpOptions : IMqttClientChannelOptions
    {
        public string Server { get; set; }
        public int? Port { get; set; }
        public MqttClientTlsOptions TlsOptions { get; set; } = new MqttClientTlsOptions();
    }

    public class MqttClientWebSocketOptions : IMqttClientChannelOptions
    {
        public string Uri { get; set; }
        public MqttClientTlsOptions TlsOptions { get; set; } = new MqttClientTlsOptions();
    }

    public class MqttClientWebSocketProxyOptions { }

    public class MqttClientOptions : IMqttClientOptions
    {
        public string ClientId { get; set; } = Guid.NewGuid().ToString("N");
        public bool CleanSession { get; set; } = true;
        public IMqttClientCredentials Credentials { get; set; }
        public MqttProtocolVersion ProtocolVersion { get; set; } = MqttProtocolVersion.V311;
        public IMqttClientChannelOptions ChannelOptions { get; set; }
        public TimeSpan CommunicationTimeout { get; set; } = TimeSpan.FromSeconds(10);
        public TimeSpan KeepAlivePeriod { get; set; } = TimeSpan.FromSeconds(15);
        public MqttApplicationMessage WillMessage { get; set; }
    }

    public class MqttClientOptionsBuilderTlsParameters
    {
        public bool UseTls { get; set; } = true;
        public Func<X509Certificate, X509Chain, SslPolicyErrors, IMqttClientOptions, bool> CertificateValidationCallback { get; set; }
        public SslProtocols SslProtocol { get; set; } = SslProtocols.Tls12;
        public IEnumerable<byte[]> Certificates { get; set; }
        public bool AllowUntrustedCertificates { get; set; }
        public bool IgnoreCertificateChainErrors { get; set; }
        public bool IgnoreCertificateRevocationErrors { get; set; }
    }

    public class MqttClientOptionsBuilder
    {
        private readonly MqttClientOptions _options = new MqttClientOptions();
        private MqttClientTcpOptions _tcp;
        private MqttClientWebSocketOptions _ws;
        private MqttClientOptionsBuilderTlsParameters _tls;

        public MqttClientOptionsBuilder WithClientId(string clientId) { _options.ClientId = clientId; return this; }
        public MqttClientOptionsBuilder WithCleanSession(bool value = true) { _options.CleanSession = value; return this; }
        public MqttClientOptionsBuilder WithKeepAlivePeriod(TimeSpan value) { _options.KeepAlivePeriod = value; return this; }
        public MqttClientOptionsBuilder WithCommunicationTimeout(TimeSpan value) { _options.CommunicationTimeout = value; return this; }
        public MqttClientOptionsBuilder WithWillMessage(MqttApplicationMessage value) { _options.WillMessage = value; return this; }
        public MqttClientOptionsBuilder WithProtocolVersion(MqttProtocolVersion value) { _options.ProtocolVersion = value; return this; }

        public MqttClientOptionsBuilder WithCredentials(string username, string password = null)
        {
            _options.Credentials = new MqttClientCredentials { Username = username, Password = password == null ? null : System.Text.Encoding.UTF8.GetBytes(password) };
            return this;
        }

        public MqttClientOptionsBuilder WithTcpServer(string server, int? port = null)
        {
            _tcp = new MqttClientTcpOptions { Server = server, Port = port };
            _ws = null;
            return this;
        }

        public MqttClientOptionsBuilder WithWebSocketServer(string uri, MqttClientWebSocketProxyOptions proxyOptions = null)
        {
            _ws = new MqttClientWebSocketOptions { Uri = uri };
            _tcp = null;
            return this;
        }

        public MqttClientOptionsBuilder WithTls(MqttClientOptionsBuilderTlsParameters parameters)
        {
            _tls = parameters ?? new MqttClientOptionsBuilderTlsParameters();
            return this;
        }

        public MqttClientOptionsBuilder WithTls() { return WithTls(new MqttClientOptionsBuilderTlsParameters()); }

        public IMqttClientOptions Build()
        {
            if (_tcp == null && _ws == null)
                throw new InvalidOperationException("A TCP server or WebSocket server must be set.");
            var tls = new MqttClientTlsOptions();
            if (_tls != null)
            {
                tls.UseTls = _tls.UseTls;
                tls.AllowUntrustedCertificates = _tls.AllowUntrustedCertificates;
                tls.IgnoreCertificateChainErrors = _tls.IgnoreCertificateChainErrors;
                tls.IgnoreCertificateRevocationErrors = _tls.IgnoreCertificateRevocationErrors;
                tls.Certificates = _tls.Certificates == null ? null : _tls.Certificates.ToList();
                tls.SslProtocol = _tls.SslProtocol;
                tls.CertificateValidationCallback = _tls.CertificateValidationCallback;
            }
            if (_tcp != null) _tcp.TlsOptions = tls; else _ws.TlsOptions = tls;
            _options.ChannelOptions = (IMqttClientChannelOptions)_tcp ?? _ws;
            return _options;
        }
    }
}

namespace MQTTnet.Client
{
    public class MqttClientPublishResult { public ushort? PacketIdentifier { get; set; } public int ReasonCode { get; set; } }

    public class MqttClientSubscribeResultItem
    {
        public MqttClientSubscribeResultItem(TopicFilter filter, int resultCode) { TopicFilter = filter; ResultCode = resultCode; }
        public TopicFilter TopicFilter { get; private set; }
        /// <summary>Granted QoS 0-2, or 0x80 for a refused filter.</summary>
        public int ResultCode { get; private set; }
    }

    public class MqttClientSubscribeResult { public List<MqttClientSubscribeResultItem> Items { get; } = new List<MqttClientSubscribeResultItem>(); }

    public class MqttClientUnsubscribeResult { }

    public interface IMqttClient : IDisposable
    {
        bool IsConnected { get; }
        IMqttClientOptions Options { get; }
        IMqttClientConnectedHandler ConnectedHandler { get; set; }
        IMqttClientDisconnectedHandler DisconnectedHandler { get; set; }
        IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }
        Task<MqttClientAuthenticateResult> ConnectAsync(IMqttClientOptions options, CancellationToken cancellationToken);
        Task DisconnectAsync(MqttClientDisconnectOptions options, CancellationToken cancellationToken);
        Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage applicationMessage, CancellationToken cancellationToken);
        Task<MqttClientSubscribeResult> SubscribeAsync(TopicFilter[] topicFilters, CancellationToken cancellationToken);
        Task<MqttClientUnsubscribeResult> UnsubscribeAsync(string[] topics, CancellationToken cancellationToken);
    }

    public static class MqttClientExtensions
    {
        public static IMqttClient UseConnectedHandler(this IMqttClient client, Func<MqttClientConnectedEventArgs, Task> handler)
        { client.ConnectedHandler = handler == null ? null : new MqttClientConnectedHandlerDelegate(handler); return client; }
        public static IMqttClient UseConnectedHandler(this IMqttClient client, Action<MqttClientConnectedEventArgs> handler)
        { client.ConnectedHandler = handler == null ? null : new MqttClientConnectedHandlerDelegate(handler); return client; }
        public static IMqttClient UseDisconnectedHandler(this IMqttClient client, Func<MqttClientDisconnectedEventArgs, Task> handler)
        { client.DisconnectedHandler = handler == null ? null : new MqttClientDisconnectedHandlerDelegate(handler); return client; }
        public static IMqttClient UseDisconnectedHandler(this IMqttClient client, Action<MqttClientDisconnectedEventArgs> handler)
        { client.DisconnectedHandler = handler == null ? null : new MqttClientDisconnectedHandlerDelegate(handler); return client; }
        public static IMqttClient UseApplicationMessageReceivedHandler(this IMqttClient client, Func<MqttApplicationMessageReceivedEventArgs, Task> handler)
        { client.ApplicationMessageReceivedHandler = handler == null ? null : new MqttApplicationMessageReceivedHandlerDelegate(handler); return client; }
        public static IMqttClient UseApplicationMessageReceivedHandler(this IMqttClient client, Action<MqttApplicationMessageReceivedEventArgs> handler)
        { client.ApplicationMessageReceivedHandler = handler == null ? null : new MqttApplicationMessageReceivedHandlerDelegate(handler); return client; }

        public static Task<MqttClientAuthenticateResult> ConnectAsync(this IMqttClient client, IMqttClientOptions options)
        { return client.ConnectAsync(options, CancellationToken.None); }
        public static Task DisconnectAsync(this IMqttClient client)
        { return client.DisconnectAsync(new MqttClientDisconnectOptions(), CancellationToken.None); }
        public static Task<MqttClientPublishResult> PublishAsync(this IMqttClient client, MqttApplicationMessage message)
        { return client.PublishAsync(message, CancellationToken.None); }
        public static Task<MqttClientPublishResult> PublishAsync(this IMqttClient client, string topic, string payload)
        { return client.PublishAsync(new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(payload).Build(), CancellationToken.None); }
        public static Task<MqttClientPublishResult> PublishAsync(this IMqttClient client, string topic, byte[] payload)
        { return client.PublishAsync(new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(payload).Build(), CancellationToken.None); }
        public static Task<MqttClientPublishResult> PublishAsync(this IMqttClient client, string topic, byte[] payload, MqttQualityOfServiceLevel qos, bool retain)
        { return client.PublishAsync(new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(payload).WithQualityOfServiceLevel(qos).WithRetainFlag(retain).Build(), CancellationToken.None); }
        public static Task<MqttClientSubscribeResult> SubscribeAsync(this IMqttClient client, params TopicFilter[] topicFilters)
        { return client.SubscribeAsync(topicFilters, CancellationToken.None); }
        public static Task<MqttClientSubscribeResult> SubscribeAsync(this IMqttClient client, string topic, MqttQualityOfServiceLevel qos = MqttQualityOfServiceLevel.AtMostOnce)
        { return client.SubscribeAsync(new[] { new TopicFilter(topic, qos) }, CancellationToken.None); }
        public static Task<MqttClientUnsubscribeResult> UnsubscribeAsync(this IMqttClient client, params string[] topics)
        { return client.UnsubscribeAsync(topics, CancellationToken.None); }
    }

    public class MqttClient : IMqttClient
    {
        private readonly ConcurrentDictionary<ushort, TaskCompletionSource<Packet>> _pending = new ConcurrentDictionary<ushort, TaskCompletionSource<Packet>>();
        private readonly ConcurrentDictionary<ushort, bool> _receivedQos2 = new ConcurrentDictionary<ushort, bool>();
        private PacketChannel _channel;
        private CancellationTokenSource _cts;
        private int _nextPacketId;
        private volatile bool _connected;

        public bool IsConnected { get { return _connected; } }
        public IMqttClientOptions Options { get; private set; }
        public IMqttClientConnectedHandler ConnectedHandler { get; set; }
        public IMqttClientDisconnectedHandler DisconnectedHandler { get; set; }
        public IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }

        public async Task<MqttClientAuthenticateResult> ConnectAsync(IMqttClientOptions options, CancellationToken cancellationToken)
        {
            if (options == null) throw new ArgumentNullException("options");
            if (_connected) throw new InvalidOperationException("The client is already connected.");
            Options = options;
            Stream stream;
            try { stream = await OpenAsync(options, cancellationToken).ConfigureAwait(false); }
            catch (Exception e) when (!(e is MqttCommunicationException)) { throw new MqttCommunicationException(e); }
            _channel = new PacketChannel(stream);
            _cts = new CancellationTokenSource();

            bool v31 = options.ProtocolVersion == MqttProtocolVersion.V310;
            MqttApplicationMessage will = options.WillMessage;
            IMqttClientCredentials cred = options.Credentials;
            int flags = (options.CleanSession ? 0x02 : 0)
                | (will != null ? 0x04 | ((int)will.QualityOfServiceLevel << 3) | (will.Retain ? 0x20 : 0) : 0)
                | (cred != null && cred.Password != null ? 0x40 : 0) | (cred != null && cred.Username != null ? 0x80 : 0);
            var connect = new PacketBuilder().String(v31 ? "MQIsdp" : "MQTT").Byte(v31 ? 3 : 4).Byte(flags)
                .UInt16((int)options.KeepAlivePeriod.TotalSeconds).String(options.ClientId ?? "");
            if (will != null) connect.String(will.Topic).Binary(will.Payload);
            if (cred != null && cred.Username != null) connect.String(cred.Username);
            if (cred != null && cred.Password != null) connect.Binary(cred.Password);
            await _channel.WriteAsync(connect.Build(PacketType.Connect, 0), cancellationToken).ConfigureAwait(false);

            Packet connAck;
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                timeout.CancelAfter(options.CommunicationTimeout);
                try { connAck = await _channel.ReadAsync(timeout.Token).ConfigureAwait(false); }
                catch (OperationCanceledException) { _channel.Dispose(); throw new MqttCommunicationTimedOutException(); }
            }
            if (connAck == null || connAck.Type != PacketType.ConnAck)
            {
                _channel.Dispose();
                throw new MqttCommunicationException("The server did not answer the connect.");
            }
            var result = new MqttClientAuthenticateResult { IsSessionPresent = (connAck.ReadByte() & 1) != 0, ResultCode = (MqttClientConnectResultCode)connAck.ReadByte() };
            if (result.ResultCode != MqttClientConnectResultCode.Success)
            {
                _channel.Dispose();
                throw new MqttConnectingFailedException(result);
            }
            _connected = true;
            Task.Run(() => ReceiveLoop(_channel, _cts.Token));
            Task.Run(() => KeepAliveLoop(_channel, _cts.Token));
            var h = ConnectedHandler;
            if (h != null) await h.HandleConnectedAsync(new MqttClientConnectedEventArgs(result)).ConfigureAwait(false);
            return result;
        }

        private static async Task<Stream> OpenAsync(IMqttClientOptions options, CancellationToken token)
        {
            var ws = options.ChannelOptions as MqttClientWebSocketOptions;
            if (ws != null)
            {
                string uri = ws.Uri.Contains("://") ? ws.Uri : (ws.TlsOptions.UseTls ? "wss://" : "ws://") + ws.Uri;
                var socket = new ClientWebSocket();
                socket.Options.AddSubProtocol("mqtt");
                await socket.ConnectAsync(new Uri(uri), token).ConfigureAwait(false);
                return new WebSocketStream(socket);
            }
            var tcp = (MqttClientTcpOptions)options.ChannelOptions;
            MqttClientTlsOptions tls = tcp.TlsOptions ?? new MqttClientTlsOptions();
            int port = tcp.Port ?? (tls.UseTls ? 8883 : 1883);
            var client = new TcpClient();
            Task connect = client.ConnectAsync(tcp.Server, port);
            if (await Task.WhenAny(connect, Task.Delay(options.CommunicationTimeout, token)).ConfigureAwait(false) != connect)
            {
                client.Close();
                throw new MqttCommunicationTimedOutException();
            }
            await connect.ConfigureAwait(false);
            client.NoDelay = true;
            Stream stream = client.GetStream();
            if (!tls.UseTls) return stream;
            var ssl = new SslStream(stream, false, (sender, cert, chain, errors) =>
            {
                if (tls.CertificateValidationCallback != null) return tls.CertificateValidationCallback(cert, chain, errors, options);
                if (errors == SslPolicyErrors.None || tls.AllowUntrustedCertificates) return true;
                if (tls.IgnoreCertificateChainErrors && errors == SslPolicyErrors.RemoteCertificateChainErrors) return true;
                return false;
            });
            X509CertificateCollection clientCerts = null;
            if (tls.Certificates != null && tls.Certificates.Count > 0)
            {
                clientCerts = new X509CertificateCollection();
                foreach (byte[] c in tls.Certificates) clientCerts.Add(new X509Certificate2(c));
            }
            await ssl.AuthenticateAsClientAsync(tcp.Server, clientCerts, tls.SslProtocol, !tls.IgnoreCertificateRevocationErrors).ConfigureAwait(false);
            return ssl;
        }

        private async Task ReceiveLoop(PacketChannel channel, CancellationToken token)
        {
            Exception error = null;
            try
            {
                while (!token.IsCancellationRequested)
                {
                    Packet p = await channel.ReadAsync(token).ConfigureAwait(false);
                    if (p == null) break;
                    switch (p.Type)
                    {
                        case PacketType.Publish:
                            ushort id;
                            MqttApplicationMessage m = Codec.ReadPublish(p, out id);
                            if (m.QualityOfServiceLevel == MqttQualityOfServiceLevel.AtLeastOnce)
                                await channel.WriteAsync(Codec.IdOnly(PacketType.PubAck, id)).ConfigureAwait(false);
                            else if (m.QualityOfServiceLevel == MqttQualityOfServiceLevel.ExactlyOnce)
                            {
                                await channel.WriteAsync(Codec.IdOnly(PacketType.PubRec, id)).ConfigureAwait(false);
                                if (!_receivedQos2.TryAdd(id, true)) break;   // repeated before PUBREL: delivered already
                            }
                            var h = ApplicationMessageReceivedHandler;
                            if (h != null)
                            {
                                try { await h.HandleApplicationMessageReceivedAsync(new MqttApplicationMessageReceivedEventArgs(Options.ClientId, m)).ConfigureAwait(false); }
                                catch (Exception) { }
                            }
                            break;
                        case PacketType.PubRel:
                            ushort rel = p.ReadUInt16();
                            bool ignored;
                            _receivedQos2.TryRemove(rel, out ignored);
                            await channel.WriteAsync(Codec.IdOnly(PacketType.PubComp, rel)).ConfigureAwait(false);
                            break;
                        case PacketType.PubAck:
                        case PacketType.PubRec:
                        case PacketType.PubComp:
                        case PacketType.SubAck:
                        case PacketType.UnsubAck:
                            ushort ack = (ushort)((p.Body[0] << 8) | p.Body[1]);
                            TaskCompletionSource<Packet> waiter;
                            if (_pending.TryRemove(ack, out waiter)) waiter.TrySetResult(p);
                            break;
                        case PacketType.PingResp:
                            break;
                        default:
                            throw new MqttProtocolViolationException("Unexpected packet " + p.Type + " from the server.");
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception e) { error = e; }
            await CloseAsync(channel, error ?? (token.IsCancellationRequested ? null : new MqttCommunicationException("The server closed the connection."))).ConfigureAwait(false);
        }

        private async Task KeepAliveLoop(PacketChannel channel, CancellationToken token)
        {
            TimeSpan period = Options.KeepAlivePeriod;
            if (period <= TimeSpan.Zero) return;
            try
            {
                while (!token.IsCancellationRequested)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(Math.Max(100, period.TotalMilliseconds / 4)), token).ConfigureAwait(false);
                    if (DateTime.UtcNow - channel.LastSent >= TimeSpan.FromMilliseconds(period.TotalMilliseconds * 0.75))
                        await channel.WriteAsync(Codec.Empty(PacketType.PingReq), token).ConfigureAwait(false);
                    if (DateTime.UtcNow - channel.LastReceived > TimeSpan.FromMilliseconds(period.TotalMilliseconds * 1.5) + Options.CommunicationTimeout)
                        throw new MqttCommunicationTimedOutException();
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception e) { await CloseAsync(channel, e).ConfigureAwait(false); }
        }

        private async Task CloseAsync(PacketChannel channel, Exception error)
        {
            if (channel != _channel) return;
            bool wasConnected = _connected;
            _connected = false;
            _channel = null;
            try { _cts.Cancel(); } catch { }
            channel.Dispose();
            foreach (var w in _pending.Values) w.TrySetException(new MqttCommunicationException("The connection was closed."));
            _pending.Clear();
            var h = DisconnectedHandler;
            if (h != null && wasConnected)
            {
                try { await h.HandleDisconnectedAsync(new MqttClientDisconnectedEventArgs(true, error)).ConfigureAwait(false); }
                catch (Exception) { }
            }
        }

        private ushort NextPacketId()
        {
            int id = Interlocked.Increment(ref _nextPacketId) % 65535;
            return (ushort)(id == 0 ? 1 : id);
        }

        private async Task<Packet> SendAndWaitAsync(byte[] packet, ushort id, CancellationToken token)
        {
            PacketChannel channel = _channel;
            if (channel == null || !_connected) throw new MqttCommunicationException("The client is not connected.");
            var waiter = new TaskCompletionSource<Packet>();
            _pending[id] = waiter;
            await channel.WriteAsync(packet, token).ConfigureAwait(false);
            Task done = await Task.WhenAny(waiter.Task, Task.Delay(Options.CommunicationTimeout, token)).ConfigureAwait(false);
            if (done != waiter.Task)
            {
                TaskCompletionSource<Packet> ignored;
                _pending.TryRemove(id, out ignored);
                throw new MqttCommunicationTimedOutException();
            }
            return await waiter.Task.ConfigureAwait(false);
        }

        public async Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage applicationMessage, CancellationToken cancellationToken)
        {
            if (applicationMessage == null) throw new ArgumentNullException("applicationMessage");
            PacketChannel channel = _channel;
            if (channel == null || !_connected) throw new MqttCommunicationException("The client is not connected.");
            switch (applicationMessage.QualityOfServiceLevel)
            {
                case MqttQualityOfServiceLevel.AtMostOnce:
                    await channel.WriteAsync(Codec.Publish(applicationMessage, 0), cancellationToken).ConfigureAwait(false);
                    return new MqttClientPublishResult();
                case MqttQualityOfServiceLevel.AtLeastOnce:
                {
                    ushort id = NextPacketId();
                    await SendAndWaitAsync(Codec.Publish(applicationMessage, id), id, cancellationToken).ConfigureAwait(false);
                    return new MqttClientPublishResult { PacketIdentifier = id };
                }
                default:
                {
                    ushort id = NextPacketId();
                    await SendAndWaitAsync(Codec.Publish(applicationMessage, id), id, cancellationToken).ConfigureAwait(false);
                    await SendAndWaitAsync(Codec.IdOnly(PacketType.PubRel, id), id, cancellationToken).ConfigureAwait(false);
                    return new MqttClientPublishResult { PacketIdentifier = id };
                }
            }
        }

        public async Task<MqttClientSubscribeResult> SubscribeAsync(TopicFilter[] topicFilters, CancellationToken cancellationToken)
        {
            if (topicFilters == null || topicFilters.Length == 0) throw new ArgumentException("No topic filter.", "topicFilters");
            ushort id = NextPacketId();
            var b = new PacketBuilder().UInt16(id);
            foreach (TopicFilter f in topicFilters) b.String(f.Topic).Byte((int)f.QualityOfServiceLevel);
            Packet ack = await SendAndWaitAsync(b.Build(PacketType.Subscribe, 2), id, cancellationToken).ConfigureAwait(false);
            ack.ReadUInt16();
            var result = new MqttClientSubscribeResult();
            foreach (TopicFilter f in topicFilters) result.Items.Add(new MqttClientSubscribeResultItem(f, ack.AtEnd ? 0x80 : ack.ReadByte()));
            return result;
        }

        public async Task<MqttClientUnsubscribeResult> UnsubscribeAsync(string[] topics, CancellationToken cancellationToken)
        {
            if (topics == null || topics.Length == 0) throw new ArgumentException("No topic.", "topics");
            ushort id = NextPacketId();
            var b = new PacketBuilder().UInt16(id);
            foreach (string t in topics) b.String(t);
            await SendAndWaitAsync(b.Build(PacketType.Unsubscribe, 2), id, cancellationToken).ConfigureAwait(false);
            return new MqttClientUnsubscribeResult();
        }

        public async Task DisconnectAsync(MqttClientDisconnectOptions options, CancellationToken cancellationToken)
        {
            PacketChannel channel = _channel;
            if (channel == null) return;
            try { await channel.WriteAsync(Codec.Empty(PacketType.Disconnect), cancellationToken).ConfigureAwait(false); }
            catch (Exception) { }
            try { _cts.Cancel(); } catch { }
            await CloseAsync(channel, null).ConfigureAwait(false);
        }

        public void Dispose()
        {
            try { DisconnectAsync(null, CancellationToken.None).Wait(1000); } catch { }
        }
    }

    /// <summary>MQTT over WebSocket: binary messages as a byte stream.</summary>
    internal sealed class WebSocketStream : Stream
    {
        private readonly ClientWebSocket _socket;
        private byte[] _buffer = new byte[0];
        private int _offset;

        public WebSocketStream(ClientWebSocket socket) { _socket = socket; }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count) { return ReadAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult(); }
        public override void Write(byte[] buffer, int offset, int count) { WriteAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult(); }

        public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken token)
        {
            while (_offset >= _buffer.Length)
            {
                if (_socket.State != WebSocketState.Open) return 0;
                var chunk = new byte[8192];
                WebSocketReceiveResult r = await _socket.ReceiveAsync(new ArraySegment<byte>(chunk), token).ConfigureAwait(false);
                if (r.MessageType == WebSocketMessageType.Close) return 0;
                _buffer = chunk.Take(r.Count).ToArray();
                _offset = 0;
            }
            int n = Math.Min(count, _buffer.Length - _offset);
            Array.Copy(_buffer, _offset, buffer, offset, n);
            _offset += n;
            return n;
        }

        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken token)
        {
            return _socket.SendAsync(new ArraySegment<byte>(buffer, offset, count), WebSocketMessageType.Binary, true, token);
        }

        protected override void Dispose(bool disposing)
        {
            try { _socket.Abort(); _socket.Dispose(); } catch { }
            base.Dispose(disposing);
        }
    }
}
