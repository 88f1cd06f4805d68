using System.Net.Security;
using System.Net.Sockets;

namespace NModbus
{
    /// <summary>
    /// Modbus factory abstraction.
    /// </summary>
    public interface IModbusFactory
    {
        /// <summary>
        /// Gets the modbus logger.
        /// </summary>
        IModbusLogger Logger { get; }

        /// <summary>
        /// Creates a modbus slave.
        /// </summary>
        /// <param name="unitId">The slave unit ID.</param>
        /// <param name="dataStore">An optional data store.</param>
        /// <returns>A modbus slave.</returns>
        IModbusSlave CreateSlave(byte unitId, ISlaveDataStore dataStore = null);

        /// <summary>
        /// Creates a Modbus slave network using Modbus RTU transport.
        /// </summary>
        /// <param name="transport">The Modbus RTU transport.</param>
        /// <returns>A Modbus slave network.</returns>
        IModbusSlaveNetwork CreateSlaveNetwork(IModbusRtuTransport transport);

        /// <summary>
        /// Creates a Modbus slave network using Modbus ASCII transport.
        /// </summary>
        /// <param name="transport">The Modbus ASCII transport.</param>
        /// <returns>A Modbus slave network.</returns>
        IModbusSlaveNetwork CreateSlaveNetwork(IModbusAsciiTransport transport);

        /// <summary>
        /// Creates a Modbus TCP slave network using the specified <see cref="TcpListener"/>.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <paramref name="tcpListener"/> will be disposed when the <see cref="IModbusSlaveNetwork.ListenAsync"/> method returns.
        /// </para>
        /// </remarks>
        /// <param name="tcpListener">The <see cref="TcpListener"/> to use.</param>
        /// <returns>A Modbus TCP slave network.</returns>
        IModbusTcpSlaveNetwork CreateSlaveNetwork(TcpListener tcpListener);

        /// <summary>
        /// Creates a Modbus UDP slave network using the specified <see cref="UdpClient"/>.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <paramref name="client"/> will be disposed when the <see cref="IModbusSlaveNetwork.ListenAsync"/> method returns.
        /// </para>
        /// </remarks>
        /// <param name="client">The <see cref="UdpClient"/> to use.</param>
        /// <returns>A Modbus UDP slave network.</returns>
        IModbusSlaveNetwork CreateSlaveNetwork(UdpClient client);

        /// <summary>
        /// Creates a serial Modbus master using Modbus RTU transport.
        /// </summary>
        /// <param name="transport">The serial transport.</param>
        /// <returns>A serial modbus master.</returns>
        IModbusSerialMaster CreateMaster(IModbusSerialTransport transport);

        /// <summary>
        /// Creates a Modbus master over the specified Modbus UDP transport.
        /// </summary>
        /// <param name="client">The <see cref="UdpClient"/> to use.</param>
        /// <returns>A Modbus UDP transport.</returns>
        IModbusMaster CreateMaster(UdpClient client);

        /// <summary>
        /// Creates a Modbus master over the specified Modbus TCP transport.
        /// </summary>
        /// <param name="client">The <see cref="TcpClient"/> to use.</param>
        /// <returns>A Modbus TCP transport.</returns>
        IModbusMaster CreateMaster(TcpClient client);

        /// <summary>
        /// Creates a Modbus master over the specified Modbus TLS transport.
        /// </summary>
        /// <param name="stream">The <see cref="SslStream"/> to use.</param>
        /// <returns>A Modbus TLS transport.</returns>
        IModbusMaster CreateMaster(SslStream stream);

        /// <summary>
        /// Creates a Modbus RTU transport over the specified stream resource.
        /// </summary>
        /// <param name="streamResource">The stream resource.</param>
        /// <returns>A Modbus RTU transport.</returns>
        IModbusRtuTransport CreateRtuTransport(IO.IStreamResource streamResource);

        /// <summary>
        /// Creates a Modbus ASCII transport over the specified stream resource.
        /// </summary>
        /// <param name="streamResource">The stream resource.</param>
        /// <returns>A Modbus ASCII transport.</returns>
        IModbusAsciiTransport CreateAsciiTransport(IO.IStreamResource streamResource);

        /// <summary>
        /// Creates a Modbus TCP or UDP transport over the specified stream resource.
        /// </summary>
        /// <param name="streamResource">The stream resource.</param>
        /// <returns>A Modbus TCP or UDP transport.</returns>
        IModbusTransport CreateIpTransport(IO.IStreamResource streamResource);

        /// <summary>
        /// Gets the Modbus function service matching the specified function code.
        /// </summary>
        /// <param name="functionCode">The function code.</param>
        /// <returns>The Modbus function service.</returns>
        IModbusFunctionService GetFunctionService(byte functionCode);

        /// <summary>
        /// Gets all available Modbus function services.
        /// </summary>
        /// <returns>All available Modbus function services.</returns>
        IModbusFunctionService[] GetAllFunctionServices();
    }
}
