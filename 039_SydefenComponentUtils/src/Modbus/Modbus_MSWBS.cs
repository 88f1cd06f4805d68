using Sydefen.Definitions;
using Sydefen.Definitions.Modbus;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using WSMBS;

namespace Sydefen.ComponentUtils.Modbus
{
    /// <summary>
    /// Connected and PingState are nullable; null means that state is not reported in this event.
    /// </summary>
    public class ConnectionEventArgs : EventArgs
    {
        public int Id;
        public bool? Connected;
        public bool? PingState;

        public ConnectionEventArgs(int id)
        {
            Id = id;
        }
    }
    public class ModbusMasterMSWBS : IModbusMaster, IDisposable
    {
        /// <summary>
        /// Keyed by the ComPort string with the default ordinal, case-sensitive comparer, so port
        /// names that differ only in case get separate instances.
        /// </summary>
        private static Dictionary<string, ModbusMasterMSWBS> ModbusControls = new Dictionary<string, ModbusMasterMSWBS>();
        private static object ModbusControlsLock = new object();
        private static int NextInstanceId = 0;

        private WSMBSControl ModbusControl = null;
        private SerialConnection ConnectionSettings = null;
        private bool Connected = false;
        private object ModbusLock = new object();

        private List<Guid> _Subscriper = new List<Guid>();
        private object SubscriberLock = new object();

        private int InstanceId = -1;

        public event ConnectionEventReceivedDelegate OnConnection;

        /// <summary>
        /// Only GetControl calls this, inside ModbusControlsLock, so the increments of
        /// NextInstanceId are serialized and ids run 0, 1, 2 and so on without repeats.
        /// </summary>
        private ModbusMasterMSWBS(SerialConnection connection)
        {
            this.ConnectionSettings = connection;
            InstanceId = NextInstanceId;
            NextInstanceId++;
        }
        /// <summary>
        /// Returns the one shared instance for connection.ComPort. When one already exists, the
        /// other settings in connection are ignored and the instance keeps the SerialConnection it
        /// was created with. Each call registers a fresh guid, which must be passed to Close or
        /// Unsubscribe; the port closes when the last guid is removed. On an exception the result
        /// is null, instanceId is -1 and the returned guid is registered nowhere.
        /// </summary>
        public static ModbusMasterMSWBS GetControl(SerialConnection connection, out int instanceId, out Guid guid)
        {
            ModbusMasterMSWBS control = null;
            instanceId = -1;
            lock (ModbusControlsLock)
            {
                try
                {
                    var serialPort = connection.ComPort;

                    if (!ModbusControls.ContainsKey(serialPort))
                    {
                        control = new ModbusMasterMSWBS(connection);
                        ModbusControls.Add(serialPort, control);
                    }
                    else
                    {
                        control = ModbusControls[serialPort];
                    }
                    instanceId = ModbusControls[serialPort].InstanceId;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error($"ModbusMSWBS GetControl({connection.ComPort}) exception adding control to list: {ex.Message}");
                }
            }
            // The guid is added under the instance's own SubscriberLock after the registry lock is
            // released.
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

            lock (SubscriberLock)
            {
                try
                {
                    if (this._Subscriper.Contains(guid.Value))
                        this._Subscriper.Remove(guid.Value);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error($"ModbusMSWBS Unsubscribe() {ConnectionSettings.ComPort} exception removing the guid from list: {ex.Message}");
                }
                // This check runs even when the guid was not in the list, so unsubscribing an
                // unknown guid from an instance with no subscribers closes it again. Once the
                // entry is removed from the dictionary, the next GetControl for this port builds a
                // new instance with a new id.
                if (this._Subscriper.Count == 0)
                {
                    // Close raises OnConnection, so handlers run while SubscriberLock is held. The
                    // lock order here is SubscriberLock then ModbusControlsLock. GetControl
                    // releases ModbusControlsLock before it takes SubscriberLock, so the two locks
                    // never nest in the opposite order.
                    Close();
                    lock (ModbusControlsLock)
                    {
                        try
                        {
                            if (ModbusControls.ContainsKey(ConnectionSettings.ComPort))
                                ModbusControls.Remove(ConnectionSettings.ComPort);
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error($"ModbusMSWBS Unsubscribe() {ConnectionSettings.ComPort} exception removing control from list: {ex.Message}");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// When already connected, this returns true without touching the port but still raises
        /// OnConnection. Otherwise any previous control is disposed and a new one is built from
        /// ConnectionSettings, so every setting is applied afresh on each open.
        /// </summary>
        public bool Open(out string resultString)
        {
            bool open = false;
            if (Connected)
            {
                resultString = "Already connected";
                open = true;
            }
            else
            {
                lock (RequestLock)
                lock (ModbusLock)
                {
                    try
                    {
                        if (ModbusControl != null)
                        {
                            ModbusControl.Dispose();
                        }
                        ModbusControl = new WSMBSControl();
                        ModbusControl.LicenseKey("YOUR-WSMBS-LICENSE-KEY");
                        // Only ASCII and RTU are mapped; any other mode leaves Mode at the
                        // control's default.
                        switch (ConnectionSettings.Mode)
                        {
                            case ModbusModesAll.ASCII:
                                ModbusControl.Mode = Mode.ASCII;
                                break;
                            case ModbusModesAll.RTU:
                                ModbusControl.Mode = Mode.RTU;
                                break;
                        }
                        ModbusControl.PortName = ConnectionSettings.ComPort;
                        ModbusControl.BaudRate = (int)ConnectionSettings.BaudRate;
                        ModbusControl.StopBits = GetStopBits(ConnectionSettings.StopBits);
                        ModbusControl.Parity = GetParity(ConnectionSettings.Parity);
                        ModbusControl.ResponseTimeout = ConnectionSettings.Timeout;

                        WSMBS.Result result = WSMBS.Result.SUCCESS;
                        try
                        {
                            result = ModbusControl.Open();
                        }
                        catch (Exception)
                        {
                            result = WSMBS.Result.ISCLOSED;
                        }
                        // Taken from the control even on success, so resultString carries the
                        // library's last error text rather than an empty value.
                        resultString = ModbusControl.GetLastErrorString();
                        open = result == WSMBS.Result.SUCCESS;
                    }
                    catch (Exception exception)
                    {
                        resultString = exception.Message;
                    }
                }
            }
            // Close sets ModbusControl to null and raises a disconnected event, and the invoke
            // below raises another, so a failed open reports Connected false twice.
            if (!open)
            {
                Close();
            }
            // Connected is written outside ModbusLock.
            Connected = open;
            // The -1 passed to the constructor is overwritten by the initializer, so Id always
            // carries InstanceId.
            OnConnection?.Invoke(new ConnectionEventArgs(-1) { Connected = Connected, Id = this.InstanceId });
            return open;
        }
        public bool IsConnected()
        {
            return Connected;
        }
        /// <summary>
        /// Ends only this subscriber's use; the port stays open while other subscribers remain.
        /// </summary>
        public void Close(Guid? subscriberGuid)
        {
            Unsubscribe(subscriberGuid);
        }
        /// <summary>
        /// Always raises a disconnected event, even when no control exists.
        /// </summary>
        private void Close()
        {
            lock (RequestLock)
            lock (ModbusLock)
            {
                try
                {
                    if (ModbusControl != null)
                    {
                        try
                        {
                            // A failure to close is ignored so that the control is still disposed
                            // and released.
                            ModbusControl.Close();
                        }
                        catch { }
                        if (ModbusControl != null)
                        {
                            ModbusControl.Dispose();
                        }
                        ModbusControl = null;
                    }
                }
                catch { }
            }
            Connected = false;
            OnConnection?.Invoke(new ConnectionEventArgs(-1) { Connected = Connected, Id = this.InstanceId });
        }
        /// <summary>
        /// Returns an empty array, not null, when no control exists or the call throws.
        /// </summary>
        public string[] GetPortNames()
        {
            string[] ports = new string[] { };
            lock (ModbusLock)
            {
                try
                {
                    if (ModbusControl != null)
                    {
                        ports = ModbusControl.GetPortNames();
                    }
                }
                catch { }
            }
            return ports;
        }

        /// <summary>
        /// Meant to be polled. With a control present, the port list decides: connected but port
        /// gone closes, disconnected with port present reopens, and disconnected with port gone
        /// waits. If listing the ports throws, the port counts as gone. After any Close,
        /// ModbusControl is null, so the next call goes straight to Open without checking the port.
        /// </summary>
        public bool CheckAndReenableConnection()
        {
            if (ModbusControl != null)
            {
                bool exists = false;
                lock (ModbusLock)
                {
                    try
                    {
                        exists = ModbusControl.GetPortNames().Contains(ConnectionSettings.ComPort);
                    }
                    catch (Exception)
                    {

                    }
                }
                if (Connected && !exists)
                {
                    Close();
                }
                else if (!Connected && exists)
                {
                    Open(out string resultString);
                }
                else if (!Connected && !exists)
                {
                    // Blocks the caller for 1000 ms so a polling loop does not spin while the port
                    // is absent.
                    Thread.Sleep(1000);
                }

            }
            else
            {
                Open(out string resultString);
            }
            return Connected;
        }

        /// <summary>
        /// Releases the library control, clears Connected and removes this instance from the
        /// shared dictionary; the subscriber list stays as it was.
        /// </summary>
        public void Dispose()
        {
            lock (RequestLock)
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
                ModbusMasterMSWBS registered;
                if (ModbusControls.TryGetValue(ConnectionSettings.ComPort, out registered) && registered == this)
                    ModbusControls.Remove(ConnectionSettings.ComPort);
            }
        }

        #region Helpers

        /// <summary>
        /// Converts fieldbus parity into modbus parity
        /// </summary>
        private WSMBS.Parity GetParity(System.IO.Ports.Parity par)
        {
            WSMBS.Parity resultParity = WSMBS.Parity.EVEN;
            switch (par)
            {
                case System.IO.Ports.Parity.None:
                    resultParity = WSMBS.Parity.NONE;
                    break;
                case System.IO.Ports.Parity.Even:
                    resultParity = WSMBS.Parity.EVEN;
                    break;
                case System.IO.Ports.Parity.Odd:
                    resultParity = WSMBS.Parity.ODD;
                    break;
                default:
                    resultParity = WSMBS.Parity.EVEN;
                    break;
            }
            return resultParity;
        }
        /// <summary>
        /// Converts fieldbus stopbits into modbus stopbits
        /// </summary>
        private int GetStopBits(StopBits stopBits)
        {
            int bits = 1;
            switch (stopBits)
            {
                case StopBits.One:
                    bits = 1;
                    break;
                case StopBits.Two:
                    bits = 2;
                    break;
                default:
                    bits = 1;
                    break;
            }
            return bits;
        }

        /// <summary>
        /// Returns an empty string when no control exists, since the null dereference is caught.
        /// </summary>
        public string GetLastErrorString()
        {
            lock (ModbusLock)
            {
                try
                {
                    return ModbusControl.GetLastErrorString();
                }
                catch { }
            }
            return "";
        }

        #endregion

        /// <summary>
        /// Every request takes this lock, so only one request is on the line at a time. It is
        /// also taken by Open, Close and Dispose, so requests are serialized against them.
        /// </summary>
        private object RequestLock = new object();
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
                // With no control (never opened, or closed), ISCLOSED is returned without
                // contacting the device, without changing Connected and without raising an event.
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
        /// Only ISCLOSED and SUCCESS change the connection state. Any other result, such as a
        /// timeout or an exception response from the device, leaves Connected as it was. The event
        /// is raised before the flag is updated, so a handler that calls IsConnected still sees the
        /// previous value.
        /// </summary>
        private Result CheckAnswer(WSMBS.Result result)
        {
            if (result.Equals(WSMBS.Result.ISCLOSED))
            {
                if (this.Connected)
                {
                    OnConnection?.Invoke(new ConnectionEventArgs(-1) { Connected = false, Id = this.InstanceId });
                    this.Connected = false;
                }
            }
            else if (result.Equals(WSMBS.Result.SUCCESS))
            {
                if (!this.Connected)
                {
                    OnConnection?.Invoke(new ConnectionEventArgs(-1) { Connected = true, Id = this.InstanceId });
                    this.Connected = true;
                }
            }
            return (Result)result;
        }
    }
}
