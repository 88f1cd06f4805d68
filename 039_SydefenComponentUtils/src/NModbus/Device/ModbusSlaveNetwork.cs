using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace NModbus.Device
{
    /// <summary>
    /// The slaves of one network, by unit id; a request goes to the slave of its unit id, and a
    /// request for a unit that is not on the network gets no answer.
    /// </summary>
    public abstract class ModbusSlaveNetwork : IModbusSlaveNetwork
    {
        private readonly Dictionary<byte, IModbusSlave> _slaves = new Dictionary<byte, IModbusSlave>();

        protected ModbusSlaveNetwork(IModbusLogger logger)
        {
            Logger = logger;
        }

        protected IModbusLogger Logger { get; }

        public abstract Task ListenAsync(CancellationToken cancellationToken = default);

        public void AddSlave(IModbusSlave slave)
        {
            lock (_slaves)
                _slaves.Add(slave.UnitId, slave);
        }

        public IModbusSlave GetSlave(byte unitId)
        {
            lock (_slaves)
                return _slaves.TryGetValue(unitId, out IModbusSlave slave) ? slave : null;
        }

        public void RemoveSlave(byte unitId)
        {
            lock (_slaves)
                _slaves.Remove(unitId);
        }

        /// <summary>
        /// Hands a request to its slave.
        /// </summary>
        /// <returns>The response, or null when no slave has the request's unit id.</returns>
        protected IModbusMessage ApplyRequest(IModbusMessage request)
        {
            IModbusSlave slave = GetSlave(request.SlaveAddress);
            if (slave == null)
            {
                Logger?.Log(LoggingLevel.Debug, $"No slave {request.SlaveAddress} on the network: request not answered.");
                return null;
            }
            return slave.ApplyRequest(request);
        }

        public virtual void Dispose()
        {
        }
    }
}
