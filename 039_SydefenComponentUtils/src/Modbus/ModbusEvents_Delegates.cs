/*
 * Declares plain EventArgs payload classes for Modbus debug, traffic, connection, processing-flag
 * and register-update events; each holds only public fields and no logic, so senders fill them and
 * handlers read them.
 */
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Modbus
{
    public class DebugEventArgs : EventArgs
    {
        public String Message;
        public bool Trace;
        public bool VerboseOnly;
    }

    public class TrafficEventArgs : EventArgs
    {
        public String Message;
    }

    public class SendDataToDriverConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Data stays null unless the sender assigns a dictionary.
        /// </summary>
        public Dictionary<String, Object> Data;
    }

    public class ModbusConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Nullable flags separate an unset value (null) from false.
        /// </summary>
        public bool? Connected;
        public bool? Ping;
        public String ErrorneousDevices;
        public int? DeviceId;
        public bool SetDeviceState;
        public bool SetDeviceWarning;
        public bool? DeviceState;
        public bool? DeviceWarning;
    }

    public class ProcessingFlagsEventArgs : EventArgs
    {
        /// <summary>
        /// Each nullable field can stay null, so one payload may carry any subset of these values.
        /// </summary>
        public bool? WriteAllInProgress;
        public int? WriteAllTime;
        public bool? UpdateInProgress;
        public bool? AllChannelValid;
        public int? UpdateTime;
    }

    public class UpdateRegisterEventArgs : EventArgs
    {
        /// <summary>
        /// Unset fields keep their defaults: null, 0 or false.
        /// </summary>
        public Sydefen.Definitions.Modbus.ModbusChannel channel;
        public int channelNumber;
        public object registerData;
        public bool firstUpdate;
        public bool sendToGateways;
    }
}
