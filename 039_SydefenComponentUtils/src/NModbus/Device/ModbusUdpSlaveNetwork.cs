using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using NModbus.IO;

namespace NModbus.Device
{
    /// <summary>
    /// Slaves behind a UDP socket: each datagram is one MBAP frame, the answer goes back to its
    /// sender. The socket is closed when listening ends.
    /// </summary>
    public class ModbusUdpSlaveNetwork : ModbusSlaveNetwork
    {
        private readonly UdpClient _udpClient;

        public ModbusUdpSlaveNetwork(UdpClient udpClient, IModbusLogger logger)
            : base(logger)
        {
            _udpClient = udpClient ?? throw new ArgumentNullException(nameof(udpClient));
        }

        public override async Task ListenAsync(CancellationToken cancellationToken = default)
        {
            using (cancellationToken.Register(() => _udpClient.Close()))
            {
                try
                {
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        UdpReceiveResult received = await _udpClient.ReceiveAsync().ConfigureAwait(false);
                        try
                        {
                            IModbusMessage request = ModbusIpTransport.ParseFrame(received.Buffer);
                            IModbusMessage response = ApplyRequest(request);
                            if (response != null)
                            {
                                byte[] frame = ModbusIpTransport.BuildFrame(response);
                                await _udpClient.SendAsync(frame, frame.Length, received.RemoteEndPoint).ConfigureAwait(false);
                            }
                        }
                        catch (Exception e) when (e is IOException || e is FormatException)
                        {
                            Logger?.Log(LoggingLevel.Debug, e.Message);
                        }
                    }
                }
                catch (ObjectDisposedException) when (cancellationToken.IsCancellationRequested)
                {
                }
                catch (SocketException) when (cancellationToken.IsCancellationRequested)
                {
                }
                finally
                {
                    _udpClient.Close();
                }
            }
        }
    }
}
