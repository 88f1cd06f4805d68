using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using NModbus.Device;
using NModbus.IO;
using NModbus.Logging;

namespace NModbus
{
    /// <summary>
    /// Creates masters, slaves, slave networks and transports, and holds the function services
    /// of the standard functions (read coils, inputs, holding and input registers, write single
    /// and multiple coils and registers). It is also the handler context of the slaves it creates.
    /// </summary>
    public class ModbusFactory : IModbusFactory, ISlaveHandlerContext
    {
        private readonly Dictionary<byte, IModbusFunctionService> _functionServices;

        public ModbusFactory()
        {
            _functionServices = new[]
            {
                ModbusFunctionCodes.ReadCoils, ModbusFunctionCodes.ReadInputs, ModbusFunctionCodes.ReadHoldingRegisters,
                ModbusFunctionCodes.ReadInputRegisters, ModbusFunctionCodes.WriteSingleCoil, ModbusFunctionCodes.WriteSingleRegister,
                ModbusFunctionCodes.WriteMultipleCoils, ModbusFunctionCodes.WriteMultipleRegisters,
            }.ToDictionary(code => code, code => (IModbusFunctionService)new ModbusFunctionService(code));
        }

        public IModbusLogger Logger => NullModbusLogger.Instance;

        public IModbusSlave CreateSlave(byte unitId, ISlaveDataStore dataStore = null)
        {
            return new ModbusSlave(unitId, dataStore, this);
        }

        public IModbusSlaveNetwork CreateSlaveNetwork(IModbusRtuTransport transport)
        {
            return new ModbusSerialSlaveNetwork(transport, Logger);
        }

        public IModbusSlaveNetwork CreateSlaveNetwork(IModbusAsciiTransport transport)
        {
            return new ModbusSerialSlaveNetwork(transport, Logger);
        }

        public IModbusTcpSlaveNetwork CreateSlaveNetwork(TcpListener tcpListener)
        {
            return new ModbusTcpSlaveNetwork(tcpListener, this);
        }

        public IModbusSlaveNetwork CreateSlaveNetwork(UdpClient client)
        {
            return new ModbusUdpSlaveNetwork(client, Logger);
        }

        public IModbusSerialMaster CreateMaster(IModbusSerialTransport transport)
        {
            return new ModbusSerialMaster(transport);
        }

        public IModbusMaster CreateMaster(UdpClient client)
        {
            return new ModbusMaster(CreateIpTransport(new UdpClientAdapter(client)));
        }

        public IModbusMaster CreateMaster(TcpClient client)
        {
            return new ModbusMaster(CreateIpTransport(new TcpClientAdapter(client)));
        }

        public IModbusMaster CreateMaster(SslStream stream)
        {
            return new ModbusMaster(CreateIpTransport(new SslStreamAdapter(stream)));
        }

        public IModbusRtuTransport CreateRtuTransport(IStreamResource streamResource)
        {
            return new ModbusRtuTransport(streamResource, this);
        }

        public IModbusAsciiTransport CreateAsciiTransport(IStreamResource streamResource)
        {
            return new ModbusAsciiTransport(streamResource, this);
        }

        public IModbusTransport CreateIpTransport(IStreamResource streamResource)
        {
            return new ModbusIpTransport(streamResource, this);
        }

        public IModbusFunctionService GetFunctionService(byte functionCode)
        {
            return _functionServices.TryGetValue(functionCode, out IModbusFunctionService service) ? service : null;
        }

        public IModbusFunctionService[] GetAllFunctionServices()
        {
            return _functionServices.Values.ToArray();
        }

        IModbusFunctionService ISlaveHandlerContext.GetHandler(byte functionCode)
        {
            return GetFunctionService(functionCode);
        }
    }
}
