using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace NModbus.Device
{
    /// <summary>
    /// Slaves on a serial line (RTU or ASCII framing): requests are read one after the other;
    /// broadcasts (unit 0) are not answered. A broken frame or a read timeout is skipped.
    /// </summary>
    public class ModbusSerialSlaveNetwork : ModbusSlaveNetwork
    {
        private readonly IModbusSerialTransport _transport;

        public ModbusSerialSlaveNetwork(IModbusSerialTransport transport, IModbusLogger logger)
            : base(logger)
        {
            _transport = transport ?? throw new ArgumentNullException(nameof(transport));
        }

        public override Task ListenAsync(CancellationToken cancellationToken = default)
        {
            return Task.Run(() =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        IModbusMessage request = _transport.ReadRequest();
                        IModbusMessage response = ApplyRequest(request);
                        if (response != null && request.SlaveAddress != 0)
                            _transport.Write(response);
                    }
                    catch (Exception e) when (e is IOException || e is TimeoutException || e is FormatException)
                    {
                        Logger?.Log(LoggingLevel.Debug, e.Message);
                        cancellationToken.WaitHandle.WaitOne(10);
                    }
                }
            });
        }

        public override void Dispose()
        {
            _transport.Dispose();
        }
    }
}
