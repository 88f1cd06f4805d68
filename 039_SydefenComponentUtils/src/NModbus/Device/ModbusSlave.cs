using System;
using NModbus.Message;

namespace NModbus.Device
{
    /// <summary>
    /// A slave (one unit id) with its data store; the function services of the handler context
    /// answer its requests. An unknown function is answered with exception code 1, a failing data
    /// store with code 4.
    /// </summary>
    public class ModbusSlave : IModbusSlave
    {
        private readonly ISlaveHandlerContext _handlerContext;

        public ModbusSlave(byte unitId, ISlaveDataStore dataStore, ISlaveHandlerContext handlerContext)
        {
            UnitId = unitId;
            DataStore = dataStore ?? throw new ArgumentNullException(nameof(dataStore));
            _handlerContext = handlerContext;
        }

        public byte UnitId { get; }

        public ISlaveDataStore DataStore { get; }

        public IModbusMessage ApplyRequest(IModbusMessage request)
        {
            IModbusFunctionService service = _handlerContext?.GetHandler(request.FunctionCode);
            if (service == null)
                return Exception(request, 1);
            try
            {
                return service.HandleSlaveRequest(request, DataStore);
            }
            catch (Exception)
            {
                return Exception(request, 4);
            }
        }

        private static IModbusMessage Exception(IModbusMessage request, byte code)
        {
            return new ModbusMessage(request.SlaveAddress, (byte)(request.FunctionCode | 0x80), new[] { code }) { TransactionId = request.TransactionId };
        }
    }
}
