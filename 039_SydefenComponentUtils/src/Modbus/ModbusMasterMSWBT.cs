using Sydefen.Definitions;
using System;
using WSMBT;
using Sydefen.Definitions.Modbus;
using System.Collections.Generic;
using System.Threading;

namespace Sydefen.ComponentUtils.Modbus
{
    /// <summary>
    /// One shared instance exists per mode, IP and port. Subscribers are tracked by guid, and the
    /// connection closes when the last one leaves.
    /// </summary>
    public class ModbusMasterMSWBT : IModbusMaster, IDisposable
    {
        private static Dictionary<string, ModbusMasterMSWBT> ModbusControls = new Dictionary<string, ModbusMasterMSWBT>();
        private static object ModbusControlsLock = new object();
        private static int NextInstanceId = 0;

        private WSMBTControl ModbusControl = null;
        private IPConnection ConnectionSettings = null;
        private bool Connected = false;
        private bool StopRequested = false;

        public event ConnectionEventReceivedDelegate OnConnection;

        private List<Guid> _Subscriper = new List<Guid>();
        private object SubscriberLock = new object();

        /// <summary>
        /// Requests take RequestLock, which the constructor sets to ModbusLock, so they are
        /// serialized against Open, Close and Dispose.
        /// </summary>
        private object RequestLock = new object();
        private object ModbusLock = new object();

        private int InstanceId = -1;
        /// <summary>
        /// Only GetControl calls this, inside ModbusControlsLock, so ids are unique and count up
        /// from 0.
        /// </summary>
        private ModbusMasterMSWBT(IPConnection connection)
        {
            this.ConnectionSettings = connection;
            RequestLock = ModbusLock;
            InstanceId = NextInstanceId;
            NextInstanceId++;
        }
        /// <summary>
        /// Builds the registry key from mode, IP and port, in the form "Mode@Ip:Port". The same IP
        /// and port in EthernetTCP and EthernetUDP mode give two keys and two separate connections.
        /// </summary>
        public static string GetIdentifier(IPConnection connection)
        {
            return $"{connection.Mode}@{connection.Ip}:{connection.Port}";
        }
        /// <summary>
        /// Returns the one shared instance for the key from GetIdentifier. When it exists, the
        /// other settings in connection, such as Timeout, are ignored and the first caller's
        /// settings stay. Each call registers a fresh guid to be passed to Close or Unsubscribe. On
        /// an exception the result is null, instanceId is -1 and the guid is registered nowhere.
        /// </summary>
        public static ModbusMasterMSWBT GetControl(IPConnection connection, out int instanceId, out Guid guid)
        {
            ModbusMasterMSWBT control = null;
            instanceId = -1;
            lock (ModbusControlsLock)
            {
                var key = GetIdentifier(connection);
                try
                {
                    if (!ModbusControls.ContainsKey(key))
                    {
                        control = new ModbusMasterMSWBT(connection);
                        ModbusControls.Add(key, control);
                    }
                    else
                    {
                        control = ModbusControls[key];
                    }
                    instanceId = ModbusControls[key].InstanceId;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error($"ModbusMSWBS GetControl({key}) exception adding control to list: {ex.Message}");
                }
            }
            guid = Guid.NewGuid();
            if (control != null)
            {
                lock (control.SubscriberLock)
                {
                    control._Subscriper.Add(guid);
                }
            }
            return control;
        }
        public void Unsubscribe(Guid? guid)
        {
            if (!guid.HasValue)
                return;
            // Rebuilt from the settings object the instance was created with. Changing Mode, Ip or
            // Port on that object afterwards makes this key miss the registry entry.
            var key = GetIdentifier(ConnectionSettings);

            lock (SubscriberLock)
            {
                try
                {
                    if (this._Subscriper.Contains(guid.Value))
                        this._Subscriper.Remove(guid.Value);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error($"ModbusMasterNModbus Unsubscribe() ({key}) exception removing the guid from list: {ex.Message}");
                }

                // Runs even when the guid was unknown, so an instance with no subscribers is
                // closed again. Close raises OnConnection while SubscriberLock is held. The lock
                // order is SubscriberLock then ModbusControlsLock, and GetControl never takes them
                // in reverse.
                if (this._Subscriper.Count == 0)
                {
                    Close();
                    lock (ModbusControlsLock)
                    {
                        try
                        {
                            if (ModbusControls.ContainsKey(key))
                                ModbusControls.Remove(key);
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error($"ModbusMSWBS Unsubscribe({key}) exception removing control from list: {ex.Message}");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Ends only this subscriber's use; the connection stays open while other subscribers
        /// remain.
        /// </summary>
        public void Close(Guid? subscriberGuid)
        {
            Unsubscribe(subscriberGuid);
        }
        /// <summary>
        /// Disposes the control without a separate close call, and always raises a disconnected
        /// event, even when no control exists.
        /// </summary>
        private void Close()
        {
            lock (ModbusLock)
            {
                try
                {
                    if (ModbusControl != null)
                    {
                        ModbusControl.Dispose();
                        ModbusControl = null;
                    }
                }
                catch { }
            }
            Connected = false;
            OnConnection?.Invoke(new ConnectionEventArgs(-1) { Connected = Connected, Id = this.InstanceId });
        }
        /// <summary>
        /// Always returns null; callers must handle null.
        /// </summary>
        public string[] GetPortNames()
        {
            return null;
        }
        public bool IsConnected()
        {
            return Connected;
        }
        /// <summary>
        /// Close(null) returns at once because Unsubscribe ignores a null guid. This therefore
        /// neither unsubscribes nor raises an event; it disposes and releases the control, clears
        /// Connected and removes this instance from the registry.
        /// </summary>
        public void Dispose()
        {
            Close(null);
            lock (ModbusLock)
            {
                try
                {
                    if (ModbusControl != null)
                    {
                        ModbusControl.Dispose();
                        ModbusControl = null;
                    }
                }
                catch { }
            }
            Connected = false;
            lock (ModbusControlsLock)
            {
                var key = GetIdentifier(ConnectionSettings);
                ModbusMasterMSWBT registered;
                if (ModbusControls.TryGetValue(key, out registered) && registered == this)
                    ModbusControls.Remove(key);
            }
        }

        /// <summary>
        /// Unlike the serial master, this always reconnects, even when the link was up: Connected
        /// is cleared first and any existing control is disposed. OnConnection is raised once with
        /// the outcome.
        /// </summary>
        public bool Open(out string resultString)
        {
            bool open = Connected;
            Connected = false;

            resultString = "";
            StopRequested = false;
            lock (ModbusLock)
            {
                try
                {
                    if (ModbusControl != null)
                    {
                        ModbusControl.Dispose();
                    }
                    ModbusControl = new WSMBTControl();
                    ModbusControl.LicenseKey("YOUR-WSMBT-LICENSE-KEY");
                    // Only the four Ethernet modes are mapped; any other mode leaves Mode at the
                    // control's default.
                    switch (ConnectionSettings.Mode)
                    {
                        case ModbusModesAll.EthernetTCP:
                            ModbusControl.Mode = Mode.TCP;
                            break;
                        case ModbusModesAll.EthernetUDP:
                            ModbusControl.Mode = Mode.UDP;
                            break;
                        case ModbusModesAll.EthernetRTU:
                            ModbusControl.Mode = Mode.RTU;
                            break;
                        case ModbusModesAll.EthernetASCII:
                            ModbusControl.Mode = Mode.ASCII;
                            break;
                    }
                    ModbusControl.ResponseTimeout = ConnectionSettings.Timeout;
                    // The port is cast to ushort without a range check. In the default unchecked
                    // context, 70000 becomes 4464 (70000 minus 65536).
                    WSMBT.Result result = ModbusControl.Connect(ConnectionSettings.Ip, (ushort)ConnectionSettings.Port);
                    // Read even on success, so resultString holds the library's last error text
                    // either way.
                    resultString = ModbusControl.GetLastErrorString();
                    Connected = result == WSMBT.Result.SUCCESS;
                }
                catch (Exception ex)
                {
                    resultString = "Exception on connection: " + ex.Message;
                }
            }
            // Here both the constructor argument and the initializer set Id to InstanceId.
            OnConnection?.Invoke(new ConnectionEventArgs(InstanceId) { Connected = Connected, Id = this.InstanceId });
            return Connected;
        }

        /// <summary>
        /// There is no port check and no delay here: any call while disconnected attempts a full
        /// reconnect, so a polling loop retries at its own rate.
        /// </summary>
        public bool CheckAndReenableConnection()
        {
            if (!Connected)
            {
                Open(out string resultString);
            }
            return Connected;
        }

        /// <summary>
        /// Returns null, not an empty string, when no control exists, because the null-conditional
        /// call yields null.
        /// </summary>
        public string GetLastErrorString()
        {
            string error = "";
            lock (ModbusLock)
            {
                try
                {
                    error = ModbusControl?.GetLastErrorString();
                }
                catch { }
            }

            return error;
        }

        #region IModbusMaster

        /// <summary>
        /// This function is used to write a single coil status.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be written between 0 and 9999.</param>
        /// <param name="coil">The value to be written to the coil. true or false.</param>
        public Result WriteSingleCoil(byte unitId, UInt16 address, bool coil)
        {
            lock (RequestLock)
            {
                // With no control, ISCLOSED is returned without contacting the device, without
                // changing Connected and without raising an event.
                var result = this.ModbusControl?.WriteSingleCoil(unitId, address, coil);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }
        /// <summary>
        /// This function is used to write a single holding register.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be written between 0 and 9999.</param>
        /// <param name="register">The value to be written to the register.</param>
        public Result WriteSingleRegister(byte unitId, UInt16 address, Int16 register)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.WriteSingleRegister(unitId, address, register);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }

        }
        /// <summary>
        /// This function is used to force each coil in a sequence of coils to a value.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be written between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be written between 0 and 1968.</param>
        /// <param name="coils">Value to be written to the coils.</param>
        /// <param name="offset">Array offset on which reading is started. Between 0 and 1967.</param>
        public Result WriteMultipleCoils(byte unitId, UInt16 address, UInt16 quantity, bool[] coils, int offset)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.WriteMultipleCoils(unitId, address, quantity, coils, offset);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }
        /// <summary>
        /// This function is used to force each coil in a sequence of coils to a value.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be written between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be written between 0 and 1968.</param>
        /// <param name="coils">Value to be written to the coils.</param>
        public Result WriteMultipleCoils(byte unitId, UInt16 address, UInt16 quantity, bool[] coils)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.WriteMultipleCoils(unitId, address, quantity, coils);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }
        /// <summary>
        /// This function is used to write a block of contiguous registers (1 to 123 registers) in a remote device.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be written between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be written between 1 and 123.</param>
        /// <param name="registers">Value to be written to the registers.</param>
        /// <param name="offset">Array offset on which reading is started. Between 0 and 122.</param>
        public Result WriteMultipleRegisters(byte unitId, UInt16 address, UInt16 quantity, Int16[] registers, int offset)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.WriteMultipleRegisters(unitId, address, quantity, registers, offset);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }
        /// <summary>
        /// This function is used to write a block of contiguous registers (1 to 123 registers) in a remote device.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be written between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be written between 1 and 123.</param>
        /// <param name="registers">Value to be written to the registers.</param>
        public Result WriteMultipleRegisters(byte unitId, UInt16 address, UInt16 quantity, Int16[] registers)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.WriteMultipleRegisters(unitId, address, quantity, registers);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }

        /// <summary>
        /// This function is used to modify the contents of a specified holding register using a combination of an AND mask, an OR mask and the register's current contents.
        /// The function can be used to set or clear individual bits in the register.The algorithm is [CurrentContents] AND(And_Mask OR[Or_Mask AND(NOT And_Mask)])
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be written between 0 and 9999.</param>
        /// <param name="andMask">AND mask.</param>
        /// <param name="orMask">OR mask.</param>
        public Result MaskWriteRegister(byte unitId, UInt16 address, UInt16 andMask, UInt16 orMask)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.MaskWriteRegister(unitId, address, andMask, orMask);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }


        /// <summary>
        /// This function is used to read the status of 1 to 1968 contiguous status of discrete inputs in a remote device.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be read between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be read between 1 and 1968.</param>
        /// <param name="discreteInputs">The result array.</param>
        public Result ReadDiscreteInputs(byte unitId, UInt16 address, UInt16 quantity, bool[] discreteInputs)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.ReadDiscreteInputs(unitId, address, quantity, discreteInputs);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }
        /// <summary>
        /// This function is used to read the status of 1 to 1968 contiguous status of discrete inputs in a remote device.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be read between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be read between 1 and 1968.</param>
        /// <param name="discreteInputs">The result array.</param>
        /// <param name="offset">Array offset on which reading is started. Between 0 and 1967.</param>
        public Result ReadDiscreteInputs(byte unitId, UInt16 address, UInt16 quantity, bool[] discreteInputs, int offset)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.ReadDiscreteInputs(unitId, address, quantity, discreteInputs, offset);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }

        /// <summary>
        /// This function is used to read the status of 1 to 1968 contiguous coils in a remote device.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be read between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be read between 1 and 1968.</param>
        /// <param name="coils">The result array.</param>
        /// <param name="offset">Array offset on which reading is started. Between 0 and 1967.</param>
        public Result ReadCoils(byte unitId, UInt16 address, UInt16 quantity, bool[] coils, int offset)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.ReadCoils(unitId, address, quantity, coils, offset);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }
        ///<summary>
        /// This function is used to read the status of 1 to 1968 contiguous coils in a remote device.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be read between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be read between 1 and 1968.</param>
        /// <param name="coils">The result array.</param>
        public Result ReadCoils(byte unitId, UInt16 address, UInt16 quantity, bool[] coils)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.ReadCoils(unitId, address, quantity, coils);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }

        /// <summary>
        /// This function is used to read the contents of a contiguous block of input registers (1 to 125 registers) in a remote device.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be read between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be read between 1 and 125.</param>
        /// <param name="registers">The result array.</param>
        /// <param name="offset">Array offset on which reading is started. Between 0 and 124.</param>
        public Result ReadInputRegisters(byte unitId, UInt16 address, UInt16 quantity, Int16[] registers, int offset)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.ReadInputRegisters(unitId, address, quantity, registers, offset);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }
        /// <summary>
        /// This function is used to read the contents of a contiguous block of input registers (1 to 125 registers) in a remote device.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be read between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be read between 1 and 125.</param>
        /// <param name="registers">The result array.</param>
        public Result ReadInputRegisters(byte unitId, UInt16 address, UInt16 quantity, Int16[] registers)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.ReadInputRegisters(unitId, address, quantity, registers);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }
        /// <summary>
        /// This function is used to read the contents of a contiguous block of holding registers (1 to 125 registers) in a remote device.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be read between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be read between 1 and 125.</param>
        /// <param name="registers">The result array.</param>
        /// <param name="offset">Array offset on which reading is started. Between 0 and 124.</param>
        public Result ReadHoldingRegisters(byte unitId, UInt16 address, UInt16 quantity, Int16[] registers, int offset)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.ReadHoldingRegisters(unitId, address, quantity, registers, offset);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }
        /// <summary>
        /// This function is used to read the contents of a contiguous block of holding registers (1 to 125 registers) in a remote device.
        /// </summary>
        /// <param name="unitId">Slave address between 1 and 247. Broadcast address is 0. Used in Serial line and TCP communication. Use zero in Ethernet communication.</param>
        /// <param name="address">Address to be read between 0 and 9999.</param>
        /// <param name="quantity">Quantity to be read between 1 and 125.</param>
        /// <param name="registers">The result array.</param>
        public Result ReadHoldingRegisters(byte unitId, UInt16 address, UInt16 quantity, Int16[] registers)
        {
            lock (RequestLock)
            {
                var result = this.ModbusControl?.ReadHoldingRegisters(unitId, address, quantity, registers);
                return (Result)(result != null ? CheckAnswer(result.Value) : Result.ISCLOSED);
            }
        }
        #endregion

        /// <summary>
        /// Besides ISCLOSED, connect errors and connect timeouts also count as a lost link. Any
        /// other error leaves Connected unchanged. The event is raised before the flag changes, so
        /// a handler calling IsConnected sees the old value.
        /// </summary>
        private Result CheckAnswer(WSMBT.Result result)
        {
            if (result.Equals(WSMBT.Result.ISCLOSED) || result.Equals(WSMBT.Result.TCP_UDP_CONNECT_ERROR) || result.Equals(WSMBT.Result.TCP_UDP_CONNECT_TIMEOUT))
            {
                if (this.Connected)
                {
                    OnConnection?.Invoke(new ConnectionEventArgs(InstanceId) { Connected = false, Id = this.InstanceId });
                    this.Connected = false;
                }
            }
            else if (result.Equals(WSMBT.Result.SUCCESS))
            {
                if (!this.Connected)
                {
                    OnConnection?.Invoke(new ConnectionEventArgs(InstanceId) { Connected = true, Id = this.InstanceId });
                    this.Connected = true;
                }
            }
            // The cast converts by underlying numeric value, so each WSMBT result maps to the
            // Result member with the same number.
            return (Result)result;
        }
    }
}
