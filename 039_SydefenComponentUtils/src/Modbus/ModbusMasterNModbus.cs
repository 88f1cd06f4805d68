/*
 * Shares one NModbus master per serial port or IP endpoint among several users, and offers Modbus
 * reads and writes that return Result codes instead of throwing. GetControl finds or creates the
 * instance in a static registry keyed by GetIdentifier and records a subscriber Guid. Unsubscribe,
 * reached through Close(Guid?), removes that Guid; when none are left, it closes the link and
 * removes the instance from the registry. Open builds the serial, TCP (optionally TLS) or UDP
 * transport and raises OnConnection, and CheckAndReenableConnection can be called repeatedly to
 * reopen a dropped link. Every request runs under the lock that Open and Close also use, and
 * passes its status through CheckAnswer, which keeps the Connected flag and OnConnection in step
 * with the last outcome.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Modbus;
using NModbus;
using NModbus.IO;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace Sydefen.ComponentUtils.Modbus
{
    /// <summary>
    /// Instances come only from GetControl through the private constructor, so callers with the
    /// same identifier share one object. The link closes only when every Guid handed out by
    /// GetControl has been passed back to Close(Guid?) or Unsubscribe.
    /// </summary>
    public class ModbusMasterNModbus : IModbusMaster, IDisposable
    {
        /// <summary>
        /// event that get fired if the connection state changes
        /// </summary>
        public event ConnectionEventReceivedDelegate OnConnection;
        /// <summary>
        /// Registry of live instances keyed by GetIdentifier; every access locks on the dictionary
        /// itself, and entries are removed by Unsubscribe and Dispose.
        /// </summary>
        private static Dictionary<string, ModbusMasterNModbus> ModbusControls = new Dictionary<string, ModbusMasterNModbus>();
        /// <summary>
        /// A single factory serves all instances and is used only in Open to build transports and
        /// masters.
        /// </summary>
        private static NModbus.ModbusFactory Factory = new NModbus.ModbusFactory();
        /// <summary>
        /// Cached link state, written by Open, Close, Dispose and CheckAnswer, and read without a
        /// lock by IsConnected and CheckAndReenableConnection.
        /// </summary>
        private bool Connected;
        private readonly object ModbusLock = new object();
        /// <summary>
        /// Guids handed out by GetControl, guarded by SubscriberLock; when this list becomes empty
        /// in Unsubscribe, the connection is closed.
        /// </summary>
        private readonly List<Guid> _Subscriper = new List<Guid>();
        private Object SubscriberLock = new Object();
        /// <summary>
        /// The constructor replaces this with ModbusLock, so the object created here is never
        /// locked.
        /// </summary>
        private Object RequestLock = new object();
        /// <summary>
        /// _mode chooses the branch and framing in Open. _connectionSettings must be a
        /// SerialConnection for ASCII and RTU and an IPConnection for the other modes, or the casts
        /// in GetIdentifier and Open throw InvalidCastException.
        /// </summary>
        ModbusModesAll _mode;
        IModbusConnection _connectionSettings;
        NModbus.IModbusMaster _modbusMaster;
        /// <summary>
        /// These handles are opened by Open and released by Close; the UdpClient of the UDP modes
        /// is not kept here and is held only by the master.
        /// </summary>
        SerialPort SerialPort;
        TcpClient TcpClient;
        SslStream SslStream;

        /// <summary>
        /// Numbered from NextInstanceId in creation order and sent as Id in every OnConnection
        /// event.
        /// </summary>
        private int InstanceId = -1;
        /// <summary>
        /// Incremented only in the constructor, which GetControl calls while holding the
        /// ModbusControls lock, so no two instances get the same number.
        /// </summary>
        private static int NextInstanceId = 0;
        private string LastError = "";

        private ModbusMasterNModbus(ModbusModesAll mode, IModbusConnection connection)
        {
            _mode = mode;
            _connectionSettings = connection;
            // Requests share ModbusLock, so a reconnect or close cannot dispose the master
            // during a request of another subscriber.
            RequestLock = ModbusLock;
            InstanceId = NextInstanceId;
            NextInstanceId++;
        }

        /// <summary>
        /// Builds the registry key. Serial modes use the COM port name. IP modes join the
        /// IPConnection's own Mode, Ip and Port as Mode@Ip:Port, so a TCP link on port 502 gives
        /// TCP@, then the Ip text, then :502. Any mode not listed falls through to n.a., so all
        /// such modes share one key.
        /// </summary>
        public static string GetIdentifier(ModbusModesAll mode, IModbusConnection connection)
        {
            switch (mode)
            {
                case ModbusModesAll.RTU:
                case ModbusModesAll.ASCII:
                    SerialConnection ser = (SerialConnection)connection;
                    return ser.ComPort;

                case ModbusModesAll.TCP:
                case ModbusModesAll.UDP:
                case ModbusModesAll.RTUOVERTCP:
                case ModbusModesAll.ASCIIOVERTCP:
                case ModbusModesAll.RTUOVERUDP:
                case ModbusModesAll.ASCIIOVERUDP:
                    IPConnection ip = (IPConnection)connection;
                    return $"{ip.Mode}@{ip.Ip}:{ip.Port}";
            }
            return "n.a.";
        }

        /// <summary>
        /// Returns the shared instance for the identifier, creating and registering it on first
        /// use, and adds a new subscriber Guid to it. The result is null and instanceId -1 only
        /// when a dictionary operation throws; a Guid is still generated in that case.
        /// </summary>
        public static ModbusMasterNModbus GetControl(ModbusModesAll mode, IModbusConnection connection, out int instanceId, out Guid subscriberGuid)
        {
            ModbusMasterNModbus result = null;
            instanceId = -1;
            lock (ModbusControls)
            {
                string id = ModbusMasterNModbus.GetIdentifier(mode, connection);
                try
                {
                    if (!ModbusControls.ContainsKey(id))
                    {
                        result = new ModbusMasterNModbus(mode, connection);
                        ModbusControls.Add(id, result);
                    }
                    else result = ModbusControls[id];
                    // Read back from the dictionary, which yields the same instance as result in
                    // both branches.
                    instanceId = (ModbusControls[id] as ModbusMasterNModbus).InstanceId;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error($"ModbusMSWBS GetControl({id}) exception adding control to list: {ex.Message}");

                }
            }
            // The subscriber list is updated after the registry lock is released, under the
            // instance's own SubscriberLock.
            subscriberGuid = Guid.NewGuid();
            if (result != null)
            {
                lock (result.SubscriberLock)
                {
                    result._Subscriper.Add(subscriberGuid);
                }

            }
            return result;
        }

        /// <summary>
        /// Drops one subscriber; a null Guid returns at once and never closes anything. An unknown
        /// Guid removes nothing, but the count check still runs, so an instance with no subscribers
        /// is closed by any call.
        /// </summary>
        public void Unsubscribe(Guid? guid)
        {
            if (!guid.HasValue) return;

            string id = GetIdentifier(_mode, _connectionSettings);
            lock (SubscriberLock)
            {
                try
                {
                    if (_Subscriper.Contains(guid.Value))
                        _Subscriper.Remove(guid.Value);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error($"ModbusMasterNModbus Unsubscribe() ({id}) exception removing the guid from list: {ex.Message}");
                }
                // With the last subscriber gone, Close releases the transport and raises
                // OnConnection, then the registry entry is removed so the next GetControl for this
                // identifier builds a new instance. Locks are taken in the order SubscriberLock,
                // ModbusLock inside Close, then ModbusControls.
                if (_Subscriper.Count == 0)
                {
                    Close();
                    lock (ModbusControls)
                    {
                        try
                        {
                            if (ModbusControls.ContainsKey(id)) ModbusControls.Remove(id);
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error($"ModbusMSWBS Unsubscribe({id}) exception removing control from list: {ex.Message}");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opnes the connecton
        /// </summary>
        /// <returns>True if success</returns>
        public bool Open(out string resultString)
        {
            // opened becomes true only after a master has been built and given its timeouts; any
            // exception leaves it false and puts its message in resultString.
            bool opened = false;
            resultString = "";
            // The flag is checked before taking the lock, so an open link returns true without
            // touching the transport.
            if (Connected)
            {
                resultString = "Already connected";
                return true;
            }
            lock (ModbusLock)
            {
                try
                {
                    // A master left from an earlier open is disposed, together with its port,
                    // stream and client, before a new one is built; errors during this teardown
                    // are ignored.
                    if ((_modbusMaster != null))
                    {
                        try
                        {
                            _modbusMaster.Dispose();
                            if (SerialPort != null) SerialPort.Close();
                            if (SslStream != null) SslStream.Close();
                            if (TcpClient != null) TcpClient.Close();
                        }
                        catch
                        { }
                        SerialPort = null;
                        SslStream = null;
                        TcpClient = null;
                        _modbusMaster = null;
                    }
                    switch (_mode)
                    {
                        //Serial connections
                        case ModbusModesAll.ASCII:
                        case ModbusModesAll.RTU:
                            {
                                SerialConnection sc = (SerialConnection)_connectionSettings;
                                // An empty ComPort skips opening, so Open returns false with an
                                // empty resultString.
                                if (!string.IsNullOrEmpty(sc.ComPort))
                                {
                                    SerialPort = new SerialPort(sc.ComPort);
                                    SerialPort.BaudRate = sc.BaudRate;
                                    SerialPort.DataBits = sc.DataBits;
                                    SerialPort.Parity = sc.Parity;
                                    SerialPort.StopBits = sc.StopBits;
                                    SerialPort.ReadTimeout = sc.Timeout;
                                    SerialPort.WriteTimeout = sc.Timeout;

                                    // The port is opened before the adapter and transport are
                                    // built; a missing or busy port throws here, and the outer
                                    // catch handles it.
                                    SerialPort.Open();
                                    Sydefen.ComponentUtils.Modbus.SerialPortAdapter serialTransport = (new Sydefen.ComponentUtils.Modbus.SerialPortAdapter(SerialPort));
                                    if (_mode == ModbusModesAll.ASCII) _modbusMaster = Factory.CreateMaster(Factory.CreateAsciiTransport(serialTransport));
                                    else if (_mode == ModbusModesAll.RTU) _modbusMaster = Factory.CreateMaster(Factory.CreateRtuTransport(serialTransport));
                                    // The port and the NModbus transport get the same Timeout
                                    // value, which SerialPort treats as milliseconds.
                                    _modbusMaster.Transport.ReadTimeout = sc.Timeout;
                                    _modbusMaster.Transport.WriteTimeout = sc.Timeout;
                                    opened = true;
                                }
                                break;
                            }
                        default:
                            {
                                //IP Connections
                                IPConnection ic = (IPConnection)_connectionSettings;
                                // The socket type is picked from ic.Mode, while the framing inside
                                // each branch is picked from _mode.
                                switch (ic.Mode)
                                {
                                    case ModbusModesAll.TCP:
                                    case ModbusModesAll.RTUOVERTCP:
                                    case ModbusModesAll.ASCIIOVERTCP:
                                        {
                                            TcpClient = new TcpClient();
                                            // IPAddress.Parse accepts only a literal address, not
                                            // a host name. Connect blocks and throws
                                            // SocketException on failure, and its message ends up
                                            // in resultString.
                                            TcpClient.Connect(new IPEndPoint(IPAddress.Parse(ic.Ip), ic.Port));
                                            if (TcpClient.Connected)
                                            {
                                                //Secure = Encrypted?
                                                if (((IPConnection)_connectionSettings).Secure)
                                                {
                                                    // With Secure set, all Modbus traffic goes through a
                                                    // TLS stream that wraps the socket, and the callback
                                                    // decides whether the slave's certificate is
                                                    // accepted.
                                                    SslStream = new SslStream(TcpClient.GetStream(),
                                                                               false,
                                                                               new RemoteCertificateValidationCallback(
                                                                               (sender, certificate, chain, sslPolicyErrors) =>
                                                                               {
                                                                                   // AcceptAllCertificates returns true before any
                                                                                   // policy error is examined.
                                                                                   if (((IPConnection)_connectionSettings).AcceptAllCertificates) return true;
                                                                                   if (sslPolicyErrors == SslPolicyErrors.None)
                                                                                   {
                                                                                       // When a SlaveCertificate is set, the certificate is
                                                                                       // loaded from that file, and the presented
                                                                                       // certificate must pass the policy checks and have
                                                                                       // the same hash. When none is set, any certificate
                                                                                       // that passes the policy checks is accepted.
                                                                                       if (!string.IsNullOrEmpty(((IPConnection)_connectionSettings).SlaveCertificate))
                                                                                       {
                                                                                           try
                                                                                           {
                                                                                               X509Certificate x509Certificate = new X509Certificate(((IPConnection)_connectionSettings).SlaveCertificate);
                                                                                               if (x509Certificate.GetCertHashString().Equals(certificate.GetCertHashString()))
                                                                                                   return true;
                                                                                               SimpleTrace.Error($"ModbusMaster (Secure) Certificate check error: Certificate hashes don't match");
                                                                                               return false;
                                                                                           }
                                                                                           catch (Exception e)
                                                                                           {
                                                                                               SimpleTrace.Error($"ModbusMaster (Secure) Error loading the defined slave certificate: {e.Message}");
                                                                                               return false;
                                                                                           }
                                                                                       }
                                                                                       return true;
                                                                                   }
                                                                                   SimpleTrace.Error($"ModbusMaster (Secure) Certificate check error: {sslPolicyErrors}");
                                                                                   return false;
                                                                               }
                                                                               ));
                                                    // The Ip text is passed as the target host, so host
                                                    // name checks compare the certificate against it; if
                                                    // the callback returns false, this call throws and
                                                    // Open fails.
                                                    SslStream.AuthenticateAsClient(ic.Ip);
                                                    // If the handshake ends without authentication or
                                                    // encryption, no master is built and Open returns
                                                    // false with an empty resultString.
                                                    if (SslStream.IsAuthenticated && SslStream.IsEncrypted)
                                                    {
                                                        // Plain Modbus TCP passes the SslStream directly,
                                                        // while RTU and ASCII framing go through
                                                        // SslStreamAdapter.
                                                        if (_mode == ModbusModesAll.TCP) _modbusMaster = Factory.CreateMaster(SslStream);
                                                        else if (_mode == ModbusModesAll.ASCIIOVERTCP) _modbusMaster = Factory.CreateAsciiMaster(new SslStreamAdapter(SslStream));
                                                        else if (_mode == ModbusModesAll.RTUOVERTCP) _modbusMaster = Factory.CreateRtuMaster(new SslStreamAdapter(SslStream));

                                                        _modbusMaster.Transport.ReadTimeout = ic.Timeout;
                                                        _modbusMaster.Transport.WriteTimeout = ic.Timeout;
                                                        opened = true;
                                                    }
                                                }
                                                else
                                                {

                                                    if (_mode == ModbusModesAll.TCP) _modbusMaster = Factory.CreateMaster(TcpClient);
                                                    else if (_mode == ModbusModesAll.ASCIIOVERTCP) _modbusMaster = Factory.CreateAsciiMaster(new TcpClientAdapter(TcpClient));
                                                    else if (_mode == ModbusModesAll.RTUOVERTCP) _modbusMaster = Factory.CreateRtuMaster(new TcpClientAdapter(TcpClient));

                                                    _modbusMaster.Transport.ReadTimeout = ic.Timeout;
                                                    _modbusMaster.Transport.WriteTimeout = ic.Timeout;
                                                    opened = true;
                                                }
                                            }
                                            break;
                                        }
                                    case ModbusModesAll.UDP:
                                    case ModbusModesAll.RTUOVERUDP:
                                    case ModbusModesAll.ASCIIOVERUDP:
                                        {
                                            // UDP Connect only fixes the remote endpoint for later
                                            // sends and exchanges no packet, so this branch
                                            // reports success without reaching the slave.
                                            var udpClient = new UdpClient();
                                            udpClient.Connect(new IPEndPoint(IPAddress.Parse(ic.Ip), ic.Port));

                                            if (_mode == ModbusModesAll.UDP) _modbusMaster = Factory.CreateMaster(udpClient);
                                            else if (_mode == ModbusModesAll.ASCIIOVERUDP) _modbusMaster = Factory.CreateAsciiMaster(new UdpClientAdapter(udpClient));
                                            else if (_mode == ModbusModesAll.RTUOVERUDP) _modbusMaster = Factory.CreateRtuMaster(new UdpClientAdapter(udpClient));

                                            _modbusMaster.Transport.ReadTimeout = ic.Timeout;
                                            _modbusMaster.Transport.WriteTimeout = ic.Timeout;
                                            opened = true;
                                            break;
                                        }
                                }
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is kept; Connected is then decided by opened below.
                    resultString = ex.Message;
                }
            }
            // On failure, Close resets the handles and already raises OnConnection with Connected
            // false, so listeners then receive a second event with the same state.
            if (!opened) Close();
            Connected = opened;

            // Raised after every attempt that gets past the early return, successful or not, on
            // the caller's thread.
            if (OnConnection != null) OnConnection(new ConnectionEventArgs(-1) { Connected = Connected, Id = InstanceId });
            return opened;
        }

        /// <summary>
        /// Checks is the connection is open
        /// </summary>
        /// <returns>True is connection is open</returns>
        public bool IsConnected()
        {
            // Returns the cached flag rather than probing the link; it changes only through Open,
            // Close, Dispose or a request outcome in CheckAnswer.
            return Connected;
        }

        /// <summary>
        /// Closes the connections
        /// </summary>
        /// <param name="subscriberGuid">Guid of the subscriber that is removed</param>
        public void Close(Guid? subscriberGuid)
        {
            // Only removes this subscriber; the link stays open while others remain.
            Unsubscribe(subscriberGuid);
        }

        /// <summary>
        /// Closes the connections
        /// </summary>
        private void Close()
        {
            // Runs under ModbusLock, so no request is using the master while it is disposed and
            // the handles are closed; errors are swallowed.
            lock (ModbusLock)
            {
                try
                {
                    if ((_modbusMaster != null))
                    {
                        _modbusMaster.Dispose();
                        _modbusMaster = null;
                    }
                    if (SerialPort != null) SerialPort.Close();
                    if (SslStream != null) SslStream.Close();
                    if (TcpClient != null) TcpClient.Close();
                    SerialPort = null;
                    SslStream = null;
                    TcpClient = null;
                }
                catch
                { }
            }
            // Connected is cleared and OnConnection raised even when the link was already closed.
            Connected = false;
            if (OnConnection != null)
                OnConnection(new ConnectionEventArgs(-1) { Connected = Connected, Id = InstanceId });

        }

        public string[] GetPortNames()
        {
            string[] portNames = new string[] { };
            lock (ModbusLock)
            {
                try
                {
                    // Here SerialPort resolves to the static System.IO.Ports method, not the
                    // field, so this works while no port is open; any failure returns the empty
                    // array.
                    portNames = SerialPort.GetPortNames();
                }
                catch
                { }
            }
            return portNames;
        }

        /// <summary>
        /// Restores the link where possible and returns the resulting Connected flag. For serial
        /// modes with a master, it compares the live port list with ComPort: a vanished port closes
        /// the link, a returned port reopens it, a still-missing port blocks for one second, and an
        /// existing port with an open link changes nothing.
        /// </summary>
        public bool CheckAndReenableConnection()
        {
            // The exact type check excludes subclasses of SerialConnection; those take the branch
            // below, which only reopens when disconnected.
            if ((_mode == ModbusModesAll.ASCII || _mode == ModbusModesAll.RTU) && _connectionSettings.GetType() == typeof(SerialConnection))
            {
                SerialConnection sc = (SerialConnection)_connectionSettings;
                if (_modbusMaster != null)
                {
                    bool portFound = false;
                    // GetPortNames takes ModbusLock again, and Monitor locks are re-entrant, so
                    // this nesting does not block.
                    lock (ModbusLock)
                    {
                        try
                        {
                            //Check if serial port still exists
                            portFound = GetPortNames().Contains(sc.ComPort);
                        }
                        catch (Exception)
                        { }
                    }
                    if (Connected && !portFound) Close();
                    else if (!Connected && portFound)
                    {
                        //Might just have been disconnected - retry to reopen
                        Open(out string resultString);
                    }
                    else if (!Connected && !portFound) Thread.Sleep(1000);
                }
                else
                {
                    // No master exists yet, for example after Close or a failed open, so an open
                    // is tried at once.
                    Open(out string resultString);
                }
            }
            else
            {
                //No serial settings. Try to connect agein 
                if (!Connected)
                {
                    Open(out string resultString);
                }
            }
            return Connected;
        }

        /// <summary>
        /// Disposes the master and removes the registry entry only if it still points at this
        /// instance, so a newer instance under the same identifier is kept. Unlike Close, it does
        /// not close the port, stream or client fields, does not raise OnConnection and leaves the
        /// subscriber list as it is.
        /// </summary>
        public void Dispose()
        {
            lock (ModbusLock)
            {
                if (_modbusMaster != null)
                {
                    try
                    {
                        _modbusMaster.Dispose();
                    }
                    catch
                    { }
                    _modbusMaster = null;
                }
            }
            Connected = false;
            lock (ModbusControls)
            {
                string id = GetIdentifier(_mode, _connectionSettings);
                ModbusMasterNModbus registered;
                if (ModbusControls.TryGetValue(id, out registered) && registered == this) ModbusControls.Remove(id);
            }
        }

        /// <summary>
        /// Always returns an empty string; failures show up as Result values and in Open's
        /// resultString.
        /// </summary>
        public string GetLastErrorString()
        {
            return "";
        }

        /// <summary>
        /// Write Coil (Function Modbus 5) is supported by NModbus
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="coil"></param>
        /// <returns></returns>
        public Result WriteSingleCoil(byte unitId, ushort address, bool coil)
        {
            // Shared by all request methods: the work runs under RequestLock, which is ModbusLock,
            // so requests are serialized with each other and with Open and Close. A missing master
            // or an IO, socket or invalid-operation exception gives ISCLOSED, and any other
            // exception gives INTERNAL_ERROR.
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    if (_modbusMaster != null) _modbusMaster.WriteSingleCoil(unitId, address, coil);
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException)
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException)
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            // Before the status is returned, CheckAnswer treats ISCLOSED as a disconnect and
            // SUCCESS as a reconnect.
            return CheckAnswer(result);
        }

        /// <summary>
        /// Write Register (Function Modbus 6) is supported by NModbus
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="register"></param>
        /// <returns></returns>
        public Result WriteSingleRegister(byte unitId, ushort address, short register)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    // In the default unchecked context the cast keeps the 16 bits, so -1 is sent
                    // as 65535 and -32768 as 32768.
                    if (_modbusMaster != null) _modbusMaster.WriteSingleRegister(unitId, address, (ushort)register);
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException )
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// Write Coils (Function Modbus 15) is supported by NModbus
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="coils"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public Result WriteMultipleCoils(byte unitId, ushort address, ushort quantity, bool[] coils, int offset)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    // Sends quantity coils starting at index offset: with 10 coils, offset 2 and
                    // quantity 5, elements 2 to 6 are written. If fewer remain, only those are
                    // sent, and a null array with a master present gives INTERNAL_ERROR.
                    if (_modbusMaster != null) _modbusMaster.WriteMultipleCoils(unitId, address, coils.Skip(offset).Take(quantity).ToArray());
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException)
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException )
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// Write Coils (Function Modbus 15) is supported by NModbus
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="coils"></param>
        /// <returns></returns>
        public Result WriteMultipleCoils(byte unitId, ushort address, ushort quantity, bool[] coils)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    // Sends the first quantity coils; a shorter array sends all of its elements.
                    if (_modbusMaster != null) _modbusMaster.WriteMultipleCoils(unitId, address, coils.Take(quantity).ToArray());
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException)
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException )
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// Write Registers (Function Modbus 16) is supported by NModbus
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="registers"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public Result WriteMultipleRegisters(byte unitId, ushort address, ushort quantity, short[] registers, int offset)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    // The whole array is converted before the master is checked, so a null
                    // registers array gives INTERNAL_ERROR even when the link is closed.
                    ushort[] usregisters = ConvertToUShortArray(registers);
                    // Slices like WriteMultipleCoils: offset 1 and quantity 2 on four registers
                    // send elements 1 and 2.
                    if (_modbusMaster != null) _modbusMaster.WriteMultipleRegisters(unitId, address, usregisters.Skip(offset).Take(quantity).ToArray());
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException)
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// Write Registers (Function Modbus 16) is supported by NModbus
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="registers"></param>
        /// <returns></returns>
        public Result WriteMultipleRegisters(byte unitId, ushort address, ushort quantity, short[] registers)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    ushort[] usregisters = ConvertToUShortArray(registers);
                    if (_modbusMaster != null) _modbusMaster.WriteMultipleRegisters(unitId, address, usregisters.Take(quantity).ToArray());
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException )
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// Write Mask Registers is not supported by NModbus - instead we will read, modify, write
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="andMask"></param>
        /// <param name="orMask"></param>
        /// <returns></returns>
        public Result MaskWriteRegister(byte unitId, ushort address, ushort andMask, ushort orMask)
        {
            // Emulates the mask write as a read followed by a single-register write. The two calls
            // take the lock separately, so another request can run between them; a failed read is
            // returned without writing.
            Result result = Result.INTERNAL_ERROR;
            Int16[] register = new Int16[1];
            // The four-argument read copies the reply into the one-element buffer.
            result = ReadHoldingRegisters(unitId, address, 1, register);
            if (result == Result.SUCCESS)
            {
                // ((Result AND And_Mask) OR (Or_Mask AND (NOT And_Mask)))
                ushort value = (ushort)(((ushort)register[0] & andMask) | (orMask & ~andMask));
                result = WriteSingleRegister(unitId, address, (short)value);
            }
            return result;
        }

        /// <summary>
        /// NModbus: ReadInputs
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="discreteInputs"></param>
        /// <returns></returns>
        public Result ReadDiscreteInputs(byte unitId, ushort address, ushort quantity, bool[] discreteInputs)
        {
            // Uses NModbus ReadInputs; the reply fills the first quantity entries of
            // discreteInputs, so a shorter array makes the copy throw and INTERNAL_ERROR is
            // returned.
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    // Without a master, the null-conditional call yields null, which is reported
                    // as ISCLOSED.
                    bool[] ret = _modbusMaster?.ReadInputs(unitId, address, quantity);
                    if (ret != null) Array.Copy(ret, discreteInputs, quantity);
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException)
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException)
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// NModbus: ReadInputs
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="discreteInputs"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public Result ReadDiscreteInputs(byte unitId, ushort address, ushort quantity, bool[] discreteInputs, int offset)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    bool[] ret = _modbusMaster?.ReadInputs(unitId, address, quantity);
                    // Writes from index offset: offset 8 and quantity 4 fill entries 8 to 11.
                    if (ret != null) Array.Copy(ret, 0, discreteInputs, offset, quantity);
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException)
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException )
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// NModbus: ReadCoils
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="coils"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public Result ReadCoils(byte unitId, ushort address, ushort quantity, bool[] coils, int offset)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    bool[] ret = _modbusMaster?.ReadCoils(unitId, address, quantity);
                    // Same copying as the offset overload of ReadDiscreteInputs, so coils must
                    // hold offset plus quantity entries.
                    if (ret != null) Array.Copy(ret, 0, coils, offset, quantity);
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException )
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// NModbus: ReadCoils
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="coils"></param>
        /// <returns></returns>
        public Result ReadCoils(byte unitId, ushort address, ushort quantity, bool[] coils)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    bool[] ret = _modbusMaster?.ReadCoils(unitId, address, quantity);
                    if (ret != null) Array.Copy(ret, coils, quantity);
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException )
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// NModbus: ReadInputRegisters
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="registers"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public Result ReadInputRegisters(byte unitId, ushort address, ushort quantity, short[] registers, int offset)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    // ConvertToShortArray passes null through, so a missing master ends up as
                    // ISCLOSED like the other reads.
                    short[] shortRegisters = ConvertToShortArray(_modbusMaster?.ReadInputRegisters(unitId, address, quantity));
                    if (shortRegisters != null)
                        Array.Copy(shortRegisters, 0, registers, offset, quantity);
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException)
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// NModbus: ReadInputRegisters
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="registers"></param>
        /// <returns></returns>
        public Result ReadInputRegisters(byte unitId, ushort address, ushort quantity, short[] registers)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    short[] shortRegisters = ConvertToShortArray(_modbusMaster?.ReadInputRegisters(unitId, address, quantity));
                    if (shortRegisters != null)
                        Array.Copy(shortRegisters, registers, quantity);
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException )
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// NModbus: ReadHoldingRegisters
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="registers"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public Result ReadHoldingRegisters(byte unitId, ushort address, ushort quantity, short[] registers, int offset)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {
                try
                {
                    short[] shortRegisters = ConvertToShortArray(_modbusMaster?.ReadHoldingRegisters(unitId, address, quantity));
                    if (shortRegisters != null)
                        Array.Copy(shortRegisters, 0, registers, offset, quantity);
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException )
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// NModbus: ReadHoldingRegisters
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="address"></param>
        /// <param name="quantity"></param>
        /// <param name="registers"></param>
        /// <returns></returns>
        public Result ReadHoldingRegisters(byte unitId, ushort address, ushort quantity, short[] registers)
        {
            Result result = Result.SUCCESS;
            lock (RequestLock)
            {

                try
                {
                    // MaskWriteRegister calls this with quantity 1 and a one-element array.
                    short[] shortRegisters = ConvertToShortArray(_modbusMaster?.ReadHoldingRegisters(unitId, address, quantity));
                    if (shortRegisters != null)
                        Array.Copy(shortRegisters, registers, quantity);
                    else result = Result.ISCLOSED;
                }
                catch (System.IO.IOException)
                {
                    result = Result.ISCLOSED;
                }
                catch (System.Net.Sockets.SocketException )
                {
                    result = Result.ISCLOSED;
                }
                catch (System.InvalidOperationException )
                {
                    result = Result.ISCLOSED;
                }
                catch (Exception)
                {
                    result = Result.INTERNAL_ERROR;
                }
            }
            return CheckAnswer(result);
        }

        /// <summary>
        /// Reinterprets each 16-bit register as signed; in the default unchecked context 65535
        /// becomes -1 and 32768 becomes -32768, and if a cast threw, that element would stay 0. A
        /// null input returns null, which callers treat as a closed link.
        /// </summary>
        private short[] ConvertToShortArray(ushort[] registers)
        {
            short[] ret = null;
            if (registers != null)
            {
                ret = new short[registers.Length];
                for (int i = 0; i < registers.Length; i++)
                {
                    try
                    {
                        ret[i] = (short)registers[i];
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Reverses ConvertToShortArray, so -1 becomes 65535; unlike that method, a null input
        /// throws NullReferenceException.
        /// </summary>
        private ushort[] ConvertToUShortArray(short[] registers)
        {
            ushort[] ret = new ushort[registers.Length];
            for (int i = 0; i < registers.Length; i++)
            {
                try
                {
                    ret[i] = (ushort)registers[i];
                }
                catch (Exception)
                {
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs outside the lock and keeps Connected in step with request outcomes. ISCLOSED on a
        /// connected instance raises OnConnection with false, SUCCESS on a disconnected one raises
        /// it with true, and INTERNAL_ERROR leaves the state alone. The event fires before the flag
        /// changes, so a handler calling IsConnected still sees the old value.
        /// </summary>
        private Result CheckAnswer(Result result)
        {
            if (result.Equals(Result.ISCLOSED))
            {
                if (Connected)
                {
                    if (OnConnection != null)
                        OnConnection(new ConnectionEventArgs(-1) { Connected = false, Id = InstanceId });
                    Connected = false;
                }
            }
            else if (result.Equals(Result.SUCCESS))
            {
                if (!Connected)
                {
                    if (OnConnection != null) OnConnection(new ConnectionEventArgs(-1) { Connected = true, Id = InstanceId });
                    Connected = true;
                }
            }
            return result;
        }
    }
}
