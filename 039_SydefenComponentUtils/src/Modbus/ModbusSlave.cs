/*
 * Runs a Modbus slave unit that registers itself on a shared NModbus slave network. All instances
 * share a static dictionary keyed by a network id, which is either the COM port name or "Ip:Port".
 * The first instance for an id opens the transport, which is a serial port, a TCP client or
 * listener, or a UDP client. Later instances with the same id reuse that network and add only
 * their own unit. Each unit has its own SlaveStorage, and its storage events are re-raised as
 * OnMessageReceived tagged with the function target. Call the constructor, then
 * InitAndAddToNetwork, then the Write methods, and finally Close.
 */
using NModbus;
using NModbus.IO;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Timers;
using Sydefen.Definitions.Modbus;

namespace Sydefen.ComponentUtils.Modbus
{
    internal class ModbusSlave : ISydefenModbusSlave
    {
        /// <summary>
        /// One factory shared by all instances. It is created lazily on the first
        /// InitAndAddToNetwork call.
        /// </summary>
        static NModbus.ModbusFactory _slaveFactory = null;

        public event ModbusSlaveMessageReceivedDelegate OnMessageReceived;
        public event ModbusSlaveDebugMessageReceivedDelegate OnDebugMessage;
        public event ModbusSlaveNetworkListenThreadDelegate OnListenThread;
        ModbusModesAll _mode;

        /// <summary>
        /// Must be a SerialConnection for the serial modes and an IPConnection for the IP modes.
        /// The direct casts in the constructor and in InitAndAddToNetwork throw
        /// InvalidCastException otherwise.
        /// </summary>
        IModbusConnection _connectionSettings;
        byte _slaveId;
        string _networkId;
        /// <summary>
        /// Becomes true only once this unit has been put into the network's Slaves dictionary.
        /// Close checks it so that an instance rejected as a duplicate does not remove another
        /// instance's unit that has the same id.
        /// </summary>
        bool _added;

        /// <summary>
        /// Maps network id to SlaveNetwork, and each SlaveNetwork holds its units keyed by slave
        /// id. Because the dictionary is static, two instances with the same port but different
        /// slave ids end up on one network.
        /// </summary>
        static Dictionary<string, SlaveNetwork> _slaveNetworkCollection = new Dictionary<string, SlaveNetwork>();
        /// <summary>
        /// Guards adding and removing network entries in InitAndAddToNetwork, RemoveFailedNetwork
        /// and Close.
        /// </summary>
        static object _slaveNetworkCollectionLock = new object();

        /// <summary>
        /// This is the key into the shared dictionary. It stays null for any mode not listed in the
        /// constructor's switch.
        /// </summary>
        public string GetNetworkId()
        {
            return _networkId;
        }

        private object serialLock = new object();
        /// <summary>
        /// The constructor only derives the network id; nothing is opened here. For example, an
        /// IPConnection with Port 502 yields a key of the form Ip + ":502".
        /// </summary>
        public ModbusSlave(byte slaveId, ModbusModesAll mode, IModbusConnection connection)
        {
            _slaveId = slaveId;
            _mode = mode;
            _connectionSettings = connection;

            switch (_mode)
            {
                case ModbusModesAll.MasterRTU:
                case ModbusModesAll.MasterASCII:
                    SerialConnection serConn= (SerialConnection)_connectionSettings;
                    _networkId = serConn.ComPort;
                    break;
                case ModbusModesAll.MasterTCP:
                case ModbusModesAll.MasterTcpClientRTU:
                case ModbusModesAll.MasterTcpClientASCII:
                case ModbusModesAll.SlaveUDP:
                case ModbusModesAll.MasterUdpClientRTU:
                case ModbusModesAll.MasterUdpClientASCII:
                    IPConnection ipConn = (IPConnection)_connectionSettings;
                    _networkId = ipConn.Ip + ":" + ipConn.Port.ToString();
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Two phases. When no network exists yet for this id, it creates and registers one and
        /// builds the transport. Then, when a network is present, it subscribes to that network's
        /// events, rejects a duplicate slave id, creates this unit's storage, adds the unit and
        /// starts the network. resultString is only filled for the duplicate case.
        /// </summary>
        public bool InitAndAddToNetwork(out string resultString)
        {
            resultString = "";

            bool ret = false;
            bool comPorError = false;

            if (_slaveFactory == null)
            {
                _slaveFactory = new ModbusFactory();
            }

            // Only the first instance for a network id builds the transport. Every later instance
            // skips straight to the registration part below.
            if (!_slaveNetworkCollection.ContainsKey(_networkId))
            {
                // slave network is not existing in collection so store a new one
                SlaveNetwork net = new SlaveNetwork(_networkId);

                // If Add throws because the key is already present, the exception is swallowed and
                // the entry already in the dictionary stays.
                lock (_slaveNetworkCollectionLock)
                {
                    try
                    {
                        _slaveNetworkCollection.Add(_networkId, net);
                    }
                    catch (Exception)
                    {

                    }
                }
                // The unit dictionary is created after registration but before any transport work,
                // so RemoveFailedNetwork and Close always find a non-null Slaves.
                net.Slaves = new Dictionary<byte, IModbusSlave>();

                try
                {
                switch (_mode)
                {
                    case ModbusModesAll.MasterRTU:
                    case ModbusModesAll.MasterASCII:
                        try
                        {
                            // COM port
                            SerialConnection serConn = (SerialConnection)_connectionSettings;
                            SerialPortAdapter serPortAdap = null;

                            // Errors from creating or opening the port are swallowed inside this
                            // block. The opened port is kept on the network entry.
                            lock (serialLock)
                            {
                                try
                                {
                                    SerialPort port = new SerialPort(serConn.ComPort);
                                    port.BaudRate = serConn.BaudRate;
                                    port.DataBits = serConn.DataBits;
                                    port.Parity = serConn.Parity;
                                    port.StopBits = serConn.StopBits;
                                    port.Open();
                                    serPortAdap = new SerialPortAdapter(port);
                                    net.SerialPort = port;
                                }
                                catch
                                {
                                }
                            }
                            // ASCII and RTU differ only in framing; both use the same adapter.
                            if (_mode == ModbusModesAll.MasterASCII)
                            {
                                net.Network = _slaveFactory.CreateSlaveNetwork(_slaveFactory.CreateAsciiTransport(serPortAdap));
                            }
                            else if (_mode == ModbusModesAll.MasterRTU)
                            {
                                net.Network = _slaveFactory.CreateSlaveNetwork(_slaveFactory.CreateRtuTransport(serPortAdap));
                            }
                        }
                        catch (Exception)
                        {
                            // Only an exception while creating the transport marks the COM error.
                            // The method then continues, but because the network was removed the
                            // registration step is skipped, unless another instance has registered
                            // the id meanwhile.
                            comPorError = true;
                            RemoveFailedNetwork(net);
                        }
                        break;

                    case ModbusModesAll.MasterTCP:
                    case ModbusModesAll.MasterTcpClientRTU:
                    case ModbusModesAll.MasterTcpClientASCII:
                        // TCP/IP connection
                        IPConnection ipConnTCP = (IPConnection)_connectionSettings;

                        // The TcpClient constructor connects synchronously and throws if the
                        // remote endpoint cannot be reached. The outer catch then removes the
                        // network and rethrows.
                        if (_mode == ModbusModesAll.MasterTcpClientRTU)
                        {
                            // The client modes connect a TcpClient to the configured remote
                            // endpoint.
                            net.TcpClient = new System.Net.Sockets.TcpClient(ipConnTCP.Ip, ipConnTCP.Port);
                            net.Network = _slaveFactory.CreateSlaveNetwork(_slaveFactory.CreateRtuTransport(new TcpClientAdapter(net.TcpClient)));
                        }
                        else if (_mode == ModbusModesAll.MasterTcpClientASCII)
                        {
                            net.TcpClient = new System.Net.Sockets.TcpClient(ipConnTCP.Ip, ipConnTCP.Port);
                            net.Network = _slaveFactory.CreateSlaveNetwork(_slaveFactory.CreateAsciiTransport(new TcpClientAdapter(net.TcpClient)));
                        }
                        else
                        {
                            // MasterTCP binds a listener to Ip:Port. IPAddress.Parse accepts only
                            // a numeric address literal and throws FormatException for a host
                            // name.
                            net.TcpListener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Parse(ipConnTCP.Ip), ipConnTCP.Port);
                            net.Network = _slaveFactory.CreateSlaveNetwork(net.TcpListener);
                        }

                        // check secure mode
                        net._secure = ipConnTCP.Secure;
                        net._cert = ipConnTCP.SlaveCertificate;
                        net._certPass = ipConnTCP.Tcp_SlaveCertificatePassword;

                        break;

                    case ModbusModesAll.SlaveUDP:
                    case ModbusModesAll.MasterUdpClientRTU:
                    case ModbusModesAll.MasterUdpClientASCII:
                        // UDP/IP connection
                        IPConnection ipConnUDP = (IPConnection)_connectionSettings;
                        // All three UDP modes bind the UdpClient to the local endpoint Ip:Port.
                        // Failures here also go to the outer catch.
                        net.UdpClient = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ipConnUDP.Ip), ipConnUDP.Port));

                        if (_mode == ModbusModesAll.MasterUdpClientRTU)
                        {
                            net.Network = _slaveFactory.CreateSlaveNetwork(_slaveFactory.CreateRtuTransport(new UdpClientAdapter(net.UdpClient)));
                        }
                        else if (_mode == ModbusModesAll.MasterUdpClientASCII)
                        {
                            net.Network = _slaveFactory.CreateSlaveNetwork(_slaveFactory.CreateAsciiTransport(new UdpClientAdapter(net.UdpClient)));
                        }
                        else
                        {
                            // SlaveUDP hands the UdpClient directly to the factory instead of
                            // wrapping it in an RTU or ASCII transport.
                            net.Network = _slaveFactory.CreateSlaveNetwork(net.UdpClient);
                        }
                        break;

                    default:
                        break;
                }
                }
                catch
                {
                    // The entry is removed and the exception rethrown. TCP and UDP setup errors
                    // reach the caller as exceptions, whereas serial setup errors become a false
                    // result.
                    RemoveFailedNetwork(net);
                    throw;
                }
            }

            // This part runs for both new and reused networks. The network's debug and
            // listen-thread events are subscribed even when the slave id later turns out to be a
            // duplicate.
            if (_slaveNetworkCollection.ContainsKey(_networkId))
            {
                _slaveNetworkCollection[_networkId].OnDebugMessage += Network_OnDebugMessage;
                _slaveNetworkCollection[_networkId].OnListenThread += ModbusSlave_OnListenThread;

                // A second instance with the same slave id on the same network gets false and this
                // message. _added stays false, so its Close leaves the existing unit alone.
                if (_slaveNetworkCollection[_networkId].Slaves.ContainsKey(_slaveId))
                {
                    resultString = "Slave with the id " + _slaveId.ToString() + " already existing. Don't add that slave.";
                    ret = false;
                }
                else
                {
                    try
                    {
                        // Each unit gets its own storage. CoilInputs is reported as DiscreteInput
                        // and CoilDiscretes as Coil; the bool tables fill storageEventArgsBool and
                        // the register tables fill storageEventArgsUShort.
                        SlaveStorage dataStore = new SlaveStorage();
                        dataStore.CoilInputs.StorageOperationOccurred += (sender, args) =>
                        {
                            if (OnMessageReceived != null)
                            {
                                OnMessageReceived(new ModbusSlaveMessageReceivedEventArgs() { target = FunctionTarget.DiscreteInput, slaveId = _slaveId, storageEventArgsBool = args });
                            }
                        };

                        dataStore.CoilDiscretes.StorageOperationOccurred += (sender, args) =>
                        {
                            if (OnMessageReceived != null)
                            {
                                OnMessageReceived(new ModbusSlaveMessageReceivedEventArgs() { target = FunctionTarget.Coil, slaveId = _slaveId, storageEventArgsBool = args });
                            }
                        };
                        dataStore.InputRegisters.StorageOperationOccurred += (sender, args) =>
                        {
                            if (OnMessageReceived != null)
                            {
                                OnMessageReceived(new ModbusSlaveMessageReceivedEventArgs() { target = FunctionTarget.InputRegister, slaveId = _slaveId, storageEventArgsUShort = args });
                            }
                        };
                        dataStore.HoldingRegisters.StorageOperationOccurred += (sender, args) =>
                        {
                            if (OnMessageReceived != null)
                            {
                                OnMessageReceived(new ModbusSlaveMessageReceivedEventArgs() { target = FunctionTarget.HoldingRegister, slaveId = _slaveId, storageEventArgsUShort = args });
                            }
                        };

                        // The order is: record the unit in Slaves, set _added, add it to the
                        // network, then start the network. If AddSlave or StartNetwork throws, the
                        // unit stays recorded with _added true, so Close still removes it, but the
                        // method returns false.
                        IModbusSlave slave = _slaveFactory.CreateSlave(_slaveId, dataStore);
                        _slaveNetworkCollection[_networkId].Slaves.Add(_slaveId, slave);
                        _added = true;
                        _slaveNetworkCollection[_networkId].Network.AddSlave(slave);
                        _slaveNetworkCollection[_networkId].StartNetwork();

                        ret = true;
                    }
                    catch
                    {
                    }
                }
            }

            // A failed COM port removes the network again, so the result is false and no slave is
            // added.
            return (ret && !comPorError);
        }

        /// <summary>
        /// An entry is removed only when it is this very object, compared by reference, so a
        /// network another instance registered under the same id is kept.
        /// </summary>
        private void RemoveFailedNetwork(SlaveNetwork net)
        {
            lock (_slaveNetworkCollectionLock)
            {
                SlaveNetwork stored;
                if (_slaveNetworkCollection.TryGetValue(_networkId, out stored) && stored == net)
                {
                    _slaveNetworkCollection.Remove(_networkId);
                }
            }
        }

        private void ModbusSlave_OnListenThread(ModbusSlaveNetworkListenThreadEventArgs Args)
        {
            if (OnListenThread != null)
            {
                OnListenThread(Args);
            }
        }

        private void Network_OnDebugMessage(ModbusSlaveDebugMessageReceivedEventArgs Args)
        {
            if (OnDebugMessage != null)
            {
                OnDebugMessage(Args);
            }
        }

        /// <summary>
        /// Every Write method looks up the network by id and then the unit by slave id. It returns
        /// false when either is missing, for example before InitAndAddToNetwork or after Close, or
        /// when WritePoints throws. On success, the values are placed into the storage tables from
        /// which remote requests are served.
        /// </summary>
        public bool WriteHoldingRegister(ushort startAddress, UInt16[] values)
        {
            bool ret = false;

            if (_slaveNetworkCollection.ContainsKey(_networkId))
            {
                if (_slaveNetworkCollection[_networkId].Slaves.ContainsKey(_slaveId))
                {
                    try
                    {
                        _slaveNetworkCollection[_networkId].Slaves[_slaveId].DataStore.HoldingRegisters.WritePoints(startAddress, values);
                        ret = true;
                    }
                    catch
                    {
                    }
                }
            }

            return ret;
        }

        public bool WriteInputRegister(ushort startAddress, UInt16[] values)
        {
            bool ret = false;

            if (_slaveNetworkCollection.ContainsKey(_networkId))
            {
                if (_slaveNetworkCollection[_networkId].Slaves.ContainsKey(_slaveId))
                {
                    try
                    {
                        _slaveNetworkCollection[_networkId].Slaves[_slaveId].DataStore.InputRegisters.WritePoints(startAddress, values);
                        ret = true;
                    }
                    catch
                    {
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Coils live in the CoilDiscretes table, matching the Coil target used in the storage
        /// events.
        /// </summary>
        public bool WriteCoilRegister(ushort startAddress, bool[] values)
        {
            bool ret = false;

            if (_slaveNetworkCollection.ContainsKey(_networkId))
            {
                if (_slaveNetworkCollection[_networkId].Slaves.ContainsKey(_slaveId))
                {
                    try
                    {
                        _slaveNetworkCollection[_networkId].Slaves[_slaveId].DataStore.CoilDiscretes.WritePoints(startAddress, values);
                        ret = true;
                    }
                    catch
                    {
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Discrete inputs live in the CoilInputs table.
        /// </summary>
        public bool WriteDiscreteInputRegister(ushort startAddress, bool[] values)
        {
            bool ret = false;

            if (_slaveNetworkCollection.ContainsKey(_networkId))
            {
                if (_slaveNetworkCollection[_networkId].Slaves.ContainsKey(_slaveId))
                {
                    try
                    {
                        _slaveNetworkCollection[_networkId].Slaves[_slaveId].DataStore.CoilInputs.WritePoints(startAddress, values);
                        ret = true;
                    }
                    catch
                    {
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs entirely under the collection lock. The unit is removed only if this instance added
        /// it, and _added is then cleared, so a second Close does not remove it again. When the
        /// last unit is gone, the network is stopped and its entry deleted, so the next
        /// InitAndAddToNetwork builds a new transport. Exceptions are swallowed.
        /// </summary>
        public void Close()
        {
            lock (_slaveNetworkCollectionLock)
            {
                try
                {
                    if (_slaveNetworkCollection.ContainsKey(_networkId))
                    {
                        if (_added && _slaveNetworkCollection[_networkId].Network != null)
                        {
                            _slaveNetworkCollection[_networkId].Network.RemoveSlave(_slaveId);
                        }

                        if (_slaveNetworkCollection[_networkId].Slaves != null)
                        {
                            if (_added && _slaveNetworkCollection[_networkId].Slaves.ContainsKey(_slaveId))
                            {
                                _slaveNetworkCollection[_networkId].Slaves.Remove(_slaveId);
                            }
                            _added = false;

                            if (_slaveNetworkCollection[_networkId].Slaves.Count == 0)
                            {
                                // last slave released the network
                                // so close the port etc. . . 
                                _slaveNetworkCollection[_networkId].StopNetwork();

                                _slaveNetworkCollection.Remove(_networkId);
                            }
                        }
                    }

                }
                catch (Exception)
                {

                }
            }
        }
    }
}
