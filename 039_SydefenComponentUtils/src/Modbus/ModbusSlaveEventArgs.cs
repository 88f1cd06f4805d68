/*
 * Defines the argument types for the slave events, plus ModbusSlaveWrapper. The wrapper turns a
 * Connection into a SerialConnection or an IPConnection, creates a ModbusSlave from it, and
 * re-raises that slave's three events to its own subscribers. Every other public method passes
 * straight through to the ModbusSlave.
 */
using System;
using NModbus;
using NModbus.IO;
using System.Net.Sockets;
using System.IO.Ports;
using Sydefen.Definitions.Modbus;

namespace Sydefen.ComponentUtils.Modbus
{
    public class ModbusSlaveDebugMessageReceivedEventArgs : EventArgs
    {
        public string info;
    }

    public class ModbusSlaveNetworkListenThreadEventArgs : EventArgs
    {
        public string networkId;
        /// <summary>
        /// Raised with a network id, so one network's listen thread is reported to every unit
        /// subscribed to that network.
        /// </summary>
        public bool running;
        public string info;
    }

    /// <summary>
    /// Only one of the two storage fields is set per event. Coil and DiscreteInput events carry the
    /// bool args, and InputRegister and HoldingRegister events carry the UInt16 args.
    /// </summary>
    public class ModbusSlaveMessageReceivedEventArgs : EventArgs
    {
        public byte slaveId;
        public FunctionTarget target;
        public StorageEventArgs<UInt16> storageEventArgsUShort;
        public StorageEventArgs<bool> storageEventArgsBool;
    }

    public class ModbusSlaveWrapper
    {
        public event ModbusSlaveMessageReceivedDelegate OnMessageReceived;
        public event ModbusSlaveDebugMessageReceivedDelegate OnDebugMessage;
        public event ModbusSlaveNetworkListenThreadDelegate OnListenThread;

        private Connection _connection = null;
        private byte _slaveId;
        private ISydefenModbusSlave Modbus = null;
        private Guid SubscriberGuid;
        /// <summary>
        /// A slave is created only for the Serial and TCPUDP connection types; for any other type
        /// Modbus stays null. The Mode taken from SerialMode or IpMode decides which network id and
        /// transport the slave uses. Creating the wrapper opens nothing.
        /// </summary>
        public ModbusSlaveWrapper(byte slaveId, Connection connection, int timeout)
        {
            _connection = connection;
            _slaveId = slaveId;

            if (connection.ConnectionType == ConnectionTypes.Serial)
            {
                // DataBits is fixed at 8 here. The baud rate, parity and stop bits are converted
                // from the stored settings by the helper functions.
                SerialConnection conn = new SerialConnection
                {
                    ComPort = connection.Serial_ComPort,
                    DataBits = 8,
                    BaudRate = HelperFunctions.GetBaudRate(connection.Serial_BaudRate),
                    Parity = HelperFunctions.GetParity(connection.Serial_Parity),
                    StopBits = HelperFunctions.GetStopBits(connection.Serial_StopBits),
                    Mode = connection.SerialMode,
                    Timeout = timeout
                };
                Modbus = new ModbusSlave(_slaveId, conn.Mode, conn);
            }
            else if (connection.ConnectionType == ConnectionTypes.TCPUDP)
            {
                // Only the fields the slave side reads are copied: the endpoint, the mode, the
                // timeout and the secure settings including the certificate password.
                IPConnection conn = new IPConnection
                {
                    Ip = connection.TcpUdp_IpAddress,
                    Port = connection.TcpUdp_Port,
                    Mode = connection.IpMode,
                    Timeout = timeout,
                    Secure = connection.Tcp_Secure,
                    SlaveCertificate = connection.Tcp_SlaveCertificate,
                    Tcp_SlaveCertificatePassword = connection.Tcp_SlaveCertificatePassword
                };
                Modbus = new ModbusSlave(_slaveId, conn.Mode, conn);
            }

            // The events are subscribed once, in the constructor. Each forwarding handler checks
            // for subscribers before invoking.
            if (Modbus != null)
            {
                Modbus.OnMessageReceived += Modbus_OnMessageReceived;
                Modbus.OnDebugMessage += Modbus_OnDebugMessage;
                Modbus.OnListenThread += Modbus_OnListenThread;
            }
        }

        private void Modbus_OnListenThread(ModbusSlaveNetworkListenThreadEventArgs Args)
        {
            if (OnListenThread != null)
            {
                OnListenThread(Args);
            }
        }

        private void Modbus_OnDebugMessage(ModbusSlaveDebugMessageReceivedEventArgs Args)
        {
            if (OnDebugMessage != null)
            {
                OnDebugMessage(Args);
            }
        }

        private void Modbus_OnMessageReceived(ModbusSlaveMessageReceivedEventArgs Args)
        {
            if (OnMessageReceived != null)
            {
                OnMessageReceived(Args);
            }
        }

        /// <summary>
        /// Must be called before the Write methods. Until then they return false, because the unit
        /// is not yet in any network.
        /// </summary>
        public bool AddSlaveToNetwork(out string error)
        {
            return Modbus.InitAndAddToNetwork(out error);
        }

        public string GetNetworkId()
        {
            return Modbus.GetNetworkId();
        }

        /// <summary>
        /// Releases this unit from its shared network. The last unit to leave stops the network and
        /// closes its transport entry.
        /// </summary>
        public void Close()
        {
            Modbus.Close();
        }

        public bool WriteHoldingRegister(ushort startAddress, UInt16[] values)
        {
            return Modbus.WriteHoldingRegister(startAddress, values);
        }

        public bool WriteInputRegister(ushort startAddress, UInt16[] values)
        {
            return Modbus.WriteInputRegister(startAddress, values);
        }

        public bool WriteCoilRegister(ushort startAddress, bool[] values)
        {
            return Modbus.WriteCoilRegister(startAddress, values);
        }

        public bool WriteDiscreteInputRegister(ushort startAddress, bool[] values)
        {
            return Modbus.WriteDiscreteInputRegister(startAddress, values);
        }
    }
}
