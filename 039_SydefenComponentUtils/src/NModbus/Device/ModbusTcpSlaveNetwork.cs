using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using NModbus.IO;

namespace NModbus.Device
{
    /// <summary>
    /// Slaves behind a TCP listener: every master that connects is served on its own task until it
    /// disconnects. With _secure set, each connection is first authenticated as a TLS server with
    /// the certificate file _cert (password _certPass) (Modbus/TCP Security). The listener is
    /// stopped when listening ends.
    /// </summary>
    public class ModbusTcpSlaveNetwork : ModbusSlaveNetwork, IModbusTcpSlaveNetwork
    {
        private readonly TcpListener _tcpListener;
        private readonly IModbusFactory _modbusFactory;
        private readonly List<TcpClient> _masters = new List<TcpClient>();

        public bool _secure = false;
        public string _cert = "";
        public string _certPass = "";

        public ModbusTcpSlaveNetwork(TcpListener tcpListener, IModbusFactory modbusFactory)
            : base(modbusFactory?.Logger)
        {
            _tcpListener = tcpListener ?? throw new ArgumentNullException(nameof(tcpListener));
            _modbusFactory = modbusFactory;
        }

        public ReadOnlyCollection<TcpClient> Masters
        {
            get
            {
                lock (_masters)
                    return new ReadOnlyCollection<TcpClient>(_masters.ToArray());
            }
        }

        public override async Task ListenAsync(CancellationToken cancellationToken = default)
        {
            X509Certificate2 certificate = _secure ? new X509Certificate2(_cert, _certPass) : null;
            _tcpListener.Start();
            using (cancellationToken.Register(() => _tcpListener.Stop()))
            {
                try
                {
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        TcpClient client = await _tcpListener.AcceptTcpClientAsync().ConfigureAwait(false);
                        lock (_masters)
                            _masters.Add(client);
                        Task serving = Task.Run(() => ServeMaster(client, certificate, cancellationToken));
                    }
                }
                catch (ObjectDisposedException) when (cancellationToken.IsCancellationRequested)
                {
                }
                catch (SocketException) when (cancellationToken.IsCancellationRequested)
                {
                }
                catch (InvalidOperationException) when (cancellationToken.IsCancellationRequested)
                {
                }
                finally
                {
                    _tcpListener.Stop();
                }
            }
        }

        private void ServeMaster(TcpClient client, X509Certificate2 certificate, CancellationToken cancellationToken)
        {
            IStreamResource resource = null;
            try
            {
                if (certificate != null)
                {
                    SslStream ssl = new SslStream(client.GetStream(), false);
                    ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
                    resource = new SslStreamAdapter(ssl);
                }
                else
                {
                    resource = new TcpClientAdapter(client);
                }

                ModbusIpTransport transport = new ModbusIpTransport(resource, _modbusFactory);
                using (cancellationToken.Register(() => client.Close()))
                {
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        IModbusMessage request = transport.ReadRequest();
                        IModbusMessage response = ApplyRequest(request);
                        if (response != null)
                            transport.Write(response);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException || e is AuthenticationException || e is FormatException || e is InvalidOperationException)
            {
                Logger?.Log(LoggingLevel.Debug, $"Master connection closed: {e.Message}");
            }
            finally
            {
                lock (_masters)
                    _masters.Remove(client);
                resource?.Dispose();
                client.Close();
            }
        }

        public override void Dispose()
        {
            _tcpListener.Stop();
            lock (_masters)
            {
                foreach (TcpClient master in _masters)
                    master.Close();
                _masters.Clear();
            }
        }
    }
}
