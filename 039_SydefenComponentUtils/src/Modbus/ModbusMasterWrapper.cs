using Sydefen.Definitions.Modbus;
using Sydefen.Definitions;
using System;
using System.Threading;
using System.Timers;
using Sydefen.ComponentUtils.Modbus;
using System.Net.NetworkInformation;

namespace Sydefen.ComponentUtils.Modbus
{
    /// <summary>
    /// Wraps one master instance obtained from a shared factory, adds optional ping and periodic
    /// connection checks for TCP/UDP, and forwards reachability changes through OnConnection.
    /// </summary>
    public class ModbusMasterWrapper : IDisposable
    {
        private Connection Connection;
        private IModbusMaster Modbus = null;
        private Guid SubscriberGuid;

        private System.Net.NetworkInformation.Ping Pinger = null;
        private System.Timers.Timer ConnectionCheckTimer = null;
        private System.Timers.Timer PingCheckTimer = null;
        private bool StopRequested = false;
        private bool LastPingResult = false;
        /// <summary>
        /// Event to inform the component wrapper of a connection lost and as soon as connection established again
        /// </summary>
        public event ConnectionEventReceivedDelegate OnConnection;

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Close runs first so the timers and pinger are stopped before the master reference is
            // dropped.
            Close(true);

            if (Modbus != null)
            {
                // Only the TCP/UDP branch of the constructor subscribes, so for serial connections
                // this removal is a no-op.
                Modbus.OnConnection -= Modbus_OnConnection;
                Modbus = null;
            }
        }

        private string ComponentName = "";

        /// <summary>
        /// Id is never assigned in this class, so ping events always carry -1.
        /// </summary>
        private int Id = -1;

        /// <summary>
        /// instanceId stays -1 when the connection type is neither serial nor TCP/UDP, and in that
        /// case Modbus stays null and every call returns its fallback.
        /// </summary>
        public ModbusMasterWrapper(Connection connection, int timeout, out int instanceId, bool useLegacy = false, string componentName = "")
        {

            ComponentName = componentName;
            instanceId = -1;
            Connection = connection;

            if (connection.ConnectionType == ConnectionTypes.Serial)
            {
                // Serielle Verbindung
                var conn = new SerialConnection
                {
                    ComPort = connection.Serial_ComPort,
                    BaudRate = HelperFunctions.GetBaudRate(connection.Serial_BaudRate),
                    Parity = HelperFunctions.GetParity(connection.Serial_Parity),
                    StopBits = HelperFunctions.GetStopBits(connection.Serial_StopBits),
                    Mode = connection.SerialMode,
                    Timeout = timeout
                };


                // The legacy flag picks a different master implementation for the same serial
                // settings; the subscriber guid returned here is what Close later passes back.
                if (useLegacy)
                {
                    Modbus = ModbusMasterMSWBS.GetControl(conn, out instanceId, out SubscriberGuid);
                }
                else
                {
                    // GetControl receives the mode as well as the settings, so the mode selects
                    // RTU or ASCII framing for the serial master.
                    Modbus = ModbusMasterNModbus.GetControl(connection.SerialMode, conn, out instanceId, out SubscriberGuid);
                }

            }
            else if (connection.ConnectionType == ConnectionTypes.TCPUDP)
            {
                // TCP/UDP-Verbindung
                var conn = new IPConnection
                {
                    Ip = connection.TcpUdp_IpAddress,
                    Port = connection.TcpUdp_Port,
                    Mode = connection.IpMode,
                    PingCheck = connection.TcpUdp_PingCheck,
                    PingCheckInterval = connection.TcpUdp_PingCheckInterval,
                    Timeout = timeout,
                    Secure = connection.Tcp_Secure,
                    AcceptAllCertificates = connection.Tcp_AcceptAllCertificates,
                    SlaveCertificate = connection.Tcp_SlaveCertificate
                };

                if (useLegacy)
                {
                    Modbus = ModbusMasterMSWBT.GetControl(conn, out instanceId, out SubscriberGuid);
                }
                else
                {
                    Modbus = ModbusMasterNModbus.GetControl(connection.IpMode, conn, out instanceId, out SubscriberGuid);
                }

                // Only IP masters report connection events; a serial master gets no OnConnection
                // forwarding from the library.
                Modbus.OnConnection += Modbus_OnConnection;
            }
        }

        /// <summary>
        /// Event called when connection to modbus was lost
        /// </summary>
        /// <param name="Args"></param>
        private void Modbus_OnConnection(ConnectionEventArgs Args)
        {
            OnConnection?.Invoke(Args);
        }

        /// <summary>
        /// Returns the state of the connection to the modbus slave. True means that the modbus object exists, was started successfully,
        /// port is open and a connect to the ip slave exists if ip mode was selected.
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            return (Modbus != null && Modbus.IsConnected() == true);
        }

        /// <summary>
        /// open the modbus connection, start the pinger for ip slaves, start the connection checker timer
        /// </summary>
        /// <param name="error">error string</param>
        /// <param name="useIntegratedPinger">optional: default=true, set to false if the pinger is disabled to only use the connection state based pinger</param>
        /// <returns>false on error, error is then the errormessage</returns>
        public bool Open(out string error, bool useIntegratedPinger = true)
        {
            error = "";
            var sRet = false;

            // Clearing the flag re-arms the timer handlers after an earlier Close, which set it
            // and made them stop themselves.
            StopRequested = false;

            // open the modbus interface
            if (Modbus != null)
            {
                // When Modbus is null, Open still starts the timers but returns false with an
                // empty error.
                sRet = Modbus.Open(out error);
            }

            // start the pinger only for ip slaves
            if (useIntegratedPinger)
            {
                if (Connection.ConnectionType == ConnectionTypes.TCPUDP)
                {
                    if (Connection.TcpUdp_PingCheck)
                    {
                        // The pinger and ping timer are created only once; a second Open without
                        // Close reuses them instead of stacking handlers.
                        if (Pinger == null)
                        {
                            Pinger = new System.Net.NetworkInformation.Ping();
                            Pinger.PingCompleted += _Pinger_PingCompleted;
                            // The first ping goes out immediately, so the reachability state does
                            // not wait one full interval for its first result.
                            Pinger.SendAsync(Connection.TcpUdp_IpAddress, null);
                        }

                        if (PingCheckTimer == null)
                        {
                            // resend pings all configured seconds
                            PingCheckTimer = new System.Timers.Timer(TimeSpan.FromSeconds(Connection.TcpUdp_PingCheckInterval).TotalMilliseconds);
                            PingCheckTimer.Elapsed += PingCheckTimer_Elapsed;
                        }
                        PingCheckTimer.Start();
                    }
                }
            }

            // start the connection checker every minute
            if (ConnectionCheckTimer == null)
            {
                // Every minute the library is asked to reopen a closed port, independently of the
                // ping.
                ConnectionCheckTimer = new System.Timers.Timer(TimeSpan.FromMinutes(1).TotalMilliseconds);
                ConnectionCheckTimer.Elapsed += ConnectionCheckTimer_Elapsed;
                ConnectionCheckTimer.Start();
            }

            return sRet;
        }

        /// <summary>
        /// Close the modbus connection, stop the pinger if started
        /// </summary>
        /// <param name="closePinger">true = close the pinger (std.), false = do not close the pinger</param>
        public void Close(bool closePinger = true)
        {
            // The flag is set first so any timer callback already queued sees it and stops instead
            // of reopening or pinging during shutdown.
            StopRequested = true;

            if (ConnectionCheckTimer != null)
            {
                try
                {
                    ConnectionCheckTimer.Stop();
                    ConnectionCheckTimer.Elapsed -= ConnectionCheckTimer_Elapsed;
                    ConnectionCheckTimer.Dispose();
                }
                catch
                {

                }

                ConnectionCheckTimer = null;
            }

            // only for ip connections a pinger is used
            if (closePinger)
            {
                if (PingCheckTimer != null)
                {
                    try
                    {
                        PingCheckTimer.Stop();
                        PingCheckTimer.Elapsed -= PingCheckTimer_Elapsed;
                        PingCheckTimer.Dispose();
                    }
                    catch
                    {

                    }

                    PingCheckTimer = null;
                }

                if (Pinger != null)
                {
                    try
                    {
                        Pinger.PingCompleted -= _Pinger_PingCompleted;
                        Pinger.Dispose();
                    }
                    catch
                    {

                    }

                    Pinger = null;
                }
            }

            if (Modbus != null)
            {
                // The subscriber guid releases only this wrapper's share of the shared master.
                Modbus.Close(SubscriberGuid);
            }
        }

        /// <summary>
        /// Check the connection (modbus library sided to that is executed every minute
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConnectionCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (StopRequested)
            {
                // A callback can still fire after Stop when it was queued on the thread pool, so
                // it checks the flag again here.
                ConnectionCheckTimer?.Stop();
                return;
            }

            try
            {
                CheckAndReenableConnection();
            }
            catch (Exception ex)
            {
                // Exceptions are traced and swallowed because an unhandled exception in a Timer
                // callback is discarded silently, which would hide the failure.
                SimpleTrace.Error($"ModbusMasterWrapper_ConnectionCheckTimer_Elapsed() Exception: {ex.Message}");
            }
        }

        /// <summary>
        /// Handles cyclic pings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PingCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (StopRequested)
            {
                PingCheckTimer?.Stop();
                return;
            }

            try
            {
                if (Pinger != null)
                {
                    // Ping allows only one pending SendAsync at a time; cancelling first avoids
                    // the exception raised when a slow earlier ping has not yet completed.
                    Pinger.SendAsyncCancel();
                    Pinger.SendAsync(Connection.TcpUdp_IpAddress, null);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error($"ModbusMasterWrapper_PingCheckTimer_Elapsed() Exception: {ex.Message}");
            }
        }
        /// <summary>
        /// If the port is closed, it will be re-opened
        /// </summary>
        /// <returns>false if port was closed and could not be re-opened</returns>
        public bool CheckAndReenableConnection()
        {
            // With no master this reports false, the same as a failed reopen.
            bool sRet = false;

            if (Modbus != null)
            {
                sRet = Modbus.CheckAndReenableConnection();
            }

            return sRet;
        }

        /// <summary>
        /// Pinger interface, sends the event to the component as soon as a ping test switched to the opposite level
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _Pinger_PingCompleted(object sender, System.Net.NetworkInformation.PingCompletedEventArgs e)
        {
            var success = false;

            // A cancelled or failed ping leaves success false, so it counts as unreachable.
            try
            {
                if (e != null)
                {
                    if (e.Reply != null)
                    {
                        if (e.Reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                        {
                            success = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // LastPingResult starts false, so a first failed ping raises no event and only the
            // first success is reported.
            if (success != LastPingResult)
            {
                LastPingResult = success;

                // event to component wrapper to inform that the ping state has changed
                OnConnection?.Invoke(new ConnectionEventArgs(Id) { PingState = success, Id = this.Id });
            }
        }

        /// <summary>
        /// Get all available port names of the system
        /// </summary>
        /// <returns></returns>
        public string[] GetPortNames()
        {
            if (Modbus != null)
            {
                return Modbus.GetPortNames();
            }

            // With no master an empty array comes back, never null.
            return new string[] { };
        }

        public string GetLastErrorString()
        {
            if (Modbus != null)
            {
                return Modbus.GetLastErrorString();
            }

            return "";
        }

        /// <summary>
        /// Write a single coil
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address"></param>
        /// <param name="coil"></param>
        /// <returns></returns>
        public Result WriteSingleCoil(byte unitId, ushort address, bool coil)
        {
            if (Modbus != null)
            {
                return Modbus.WriteSingleCoil(unitId, address, coil);
            }

            // INTERNAL_ERROR stands for "no master created" in every read and write method; it
            // does not come from the device.
            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Write a single 16 bit holding register
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address"></param>
        /// <param name="register">single short 16 bit value to write</param>
        /// <returns></returns>
        public Result WriteSingleRegister(byte unitId, ushort address, Int16 register)
        {
            if (Modbus != null)
            {
                return Modbus.WriteSingleRegister(unitId, address, register);
            }
            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Write multiple coils at once
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">start address</param>
        /// <param name="coils">array of coils</param>
        /// <param name="offset">offset in the array</param>
        /// <returns></returns>
        public Result WriteMultipleCoils(byte unitId, ushort address, ushort quantity, bool[] coils, int offset)
        {
            if (Modbus != null)
            {
                return Modbus.WriteMultipleCoils(unitId, address, quantity, coils, offset);
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Write multiple coils at once
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">start address</param>
        /// <param name="coils">array of coils</param>
        /// <returns></returns>
        public Result WriteMultipleCoils(byte unitId, ushort address, ushort quantity, bool[] coils)
        {
            if (Modbus != null)
            {
                return Modbus.WriteMultipleCoils(unitId, address, quantity, coils);
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Write multiple registers at once
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">start address</param>
        /// <param name="quantity">quantity of registers</param>
        /// <param name="registers">array of registers</param>
        /// <param name="offset">offset in the array</param>
        /// <returns></returns>
        public Result WriteMultipleRegisters(byte unitId, ushort address, ushort quantity, Int16[] registers, int offset)
        {
            if (Modbus != null)
            {
                return Modbus.WriteMultipleRegisters(unitId, address, quantity, registers, offset);
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Write multiple registers at once
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">start address</param>
        /// <param name="quantity">quantity of registers</param>
        /// <param name="registers">array of registers</param>
        /// <returns></returns>
        public Result WriteMultipleRegisters(byte unitId, ushort address, ushort quantity, Int16[] registers)
        {
            if (Modbus != null)
            {
                return Modbus.WriteMultipleRegisters(unitId, address, quantity, registers);
            }
            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Write to a single modbus register using mask operation
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">register address</param>
        /// <param name="andMask">masking pattern</param>
        /// <param name="orMask">masking pattern</param>
        /// <returns></returns>
        public Result MaskWriteRegister(byte unitId, ushort address, ushort andMask, ushort orMask)
        {
            if (Modbus != null)
            {
                return Modbus.MaskWriteRegister(unitId, address, andMask, orMask);
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Read digital input registers
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">register address</param>
        /// <param name="quantity">number of inputs to read</param>
        /// <param name="discreteInputs">read input output values</param>
        /// <returns></returns>
        public Result ReadDiscreteInputs(byte unitId, ushort address, ushort quantity, bool[] discreteInputs)
        {
            if (Modbus != null)
            {
                return Modbus.ReadDiscreteInputs(unitId, address, quantity, discreteInputs);
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Read digital input registers
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">register address</param>
        /// <param name="quantity">number of inputs to read</param>
        /// <param name="discreteInputs">read input output values</param>
        /// <param name="offset">offset in the array</param>
        /// <returns></returns>
        public Result ReadDiscreteInputs(byte unitId, ushort address, ushort quantity, bool[] discreteInputs, int offset)
        {
            if (Modbus != null)
            {
                return Modbus.ReadDiscreteInputs(unitId, address, quantity, discreteInputs, offset);
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Read coils
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">register address</param>
        /// <param name="quantity">number of coils to read</param>
        /// <param name="coils">read coil values</param>
        /// <param name="offset">offset in the array</param>
        /// <returns></returns>
        public Result ReadCoils(byte unitId, ushort address, ushort quantity, bool[] coils, int offset)
        {
            if (Modbus != null)
            {
                return Modbus.ReadCoils(unitId, address, quantity, coils, offset);
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Read coils
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">register address</param>
        /// <param name="quantity">number of coils to read</param>
        /// <param name="coils">read coil values</param>
        /// <returns></returns>
        public Result ReadCoils(byte unitId, ushort address, ushort quantity, bool[] coils)
        {
            if (Modbus != null) 
            { 
                return Modbus.ReadCoils(unitId, address, quantity, coils); 
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Read input registers (16 bit each)
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">register address</param>
        /// <param name="quantity">number of inputs to read</param>
        /// <param name="registers">read values ad 16 bit shorts</param>
        /// <param name="offset">offset in the array</param>
        /// <returns></returns>
        public Result ReadInputRegisters(byte unitId, ushort address, ushort quantity, Int16[] registers, int offset)
        {
            if (Modbus != null)
            {
                return Modbus.ReadInputRegisters(unitId, address, quantity, registers, offset);
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Read input registers (16 bit each)
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">register address</param>
        /// <param name="quantity">number of inputs to read</param>
        /// <param name="registers">read values ad 16 bit shorts</param>
        /// <returns></returns>
        public Result ReadInputRegisters(byte unitId, ushort address, ushort quantity, Int16[] registers)
        {
            if (Modbus != null)
            {
                return Modbus.ReadInputRegisters(unitId, address, quantity, registers);
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Read holding registers (16 bit each)
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">register address</param>
        /// <param name="quantity">number of inputs to read</param>
        /// <param name="registers">read values ad 16 bit shorts</param>
        /// <param name="offset">offset in the array</param>
        /// <returns></returns>
        public Result ReadHoldingRegisters(byte unitId, ushort address, ushort quantity, Int16[] registers, int offset)
        {
            if (Modbus != null)
            {
                return Modbus.ReadHoldingRegisters(unitId, address, quantity, registers, offset);
            }

            return Result.INTERNAL_ERROR;
        }

        /// <summary>
        /// Read holding registers (16 bit each)
        /// </summary>
        /// <param name="unitId">should be set to 255 as the modbus library implementation default by default</param>
        /// <param name="address">register address</param>
        /// <param name="quantity">number of inputs to read</param>
        /// <param name="registers">read values ad 16 bit shorts</param>
        /// <returns></returns>
        public Result ReadHoldingRegisters(byte unitId, ushort address, ushort quantity, Int16[] registers)
        {
            if (Modbus != null)
            {
                return Modbus.ReadHoldingRegisters(unitId, address, quantity, registers);
            }

            return Result.INTERNAL_ERROR;
        }
    }
}
