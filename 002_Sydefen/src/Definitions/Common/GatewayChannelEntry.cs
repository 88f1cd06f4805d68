using System;
using System.Collections.Generic;
using Sydefen.Definitions.BacNet;

namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// A channel of a driver that other drivers can feed over their gateway shared properties
    /// (MQTT client and broker): the object it stands for on the KNX (CYTEZA), Modbus and BACnet
    /// side.
    /// </summary>
    [Serializable]
    public abstract class GatewayChannelEntry : RuntimeValueChannelEntry
    {
        #region Attributes
        [NonSerialized]
        private Dictionary<Gateways, object> _GatewayData;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// The group address or data point name on the KNX side.
        /// </summary>
        public string CytezaReference { get; set; } = string.Empty;

        /// <summary>
        /// The name of the Modbus channel.
        /// </summary>
        public string ModbusReference { get; set; } = string.Empty;

        /// <summary>
        /// The BACnet object: "type:instance" (server) or "type:instance:device" (client); the
        /// type by its name or number.
        /// </summary>
        public string BacnetReference { get; set; } = string.Empty;

        #endregion Properties


        #region Gateway data
        private Dictionary<Gateways, object> GatewayData
        {
            get { return _GatewayData ?? (_GatewayData = new Dictionary<Gateways, object>()); }
        }

        /// <summary>
        /// Notes the value that came in from the gateway, so that it is not sent back to it.
        /// </summary>
        public void SetGatewayData(Gateways gateway, object value)
        {
            lock (GatewayData)
            {
                GatewayData[gateway] = value;
            }
        }

        /// <summary>
        /// Whether the value is to be sent to the gateway: not when it is the value that came in
        /// from that gateway last (that note is then used up).
        /// </summary>
        public bool SendToGateway(Gateways gateway, object value)
        {
            lock (GatewayData)
            {
                object received;
                if (GatewayData.TryGetValue(gateway, out received) && Equals(received, value))
                {
                    GatewayData.Remove(gateway);
                    return false;
                }
                return true;
            }
        }
        #endregion Gateway data

        #region BACnet reference
        public void SetBacnetReference(BacnetObjectTypes objectType, uint objectInstance)
        {
            BacnetReference = objectType + ":" + objectInstance;
        }

        public void SetBacnetReference(BacnetObjectTypes objectType, uint objectInstance, uint deviceInstance)
        {
            BacnetReference = objectType + ":" + objectInstance + ":" + deviceInstance;
        }

        /// <summary>
        /// The object of a BACnet server: false when the reference is not "type:instance[:device]".
        /// </summary>
        public bool GetBacnetReference(ref BacnetObjectTypes objectType, ref uint objectInstance)
        {
            uint deviceInstance = 0;
            return GetBacnetReference(ref objectType, ref objectInstance, ref deviceInstance);
        }

        /// <summary>
        /// The object of a BACnet device: false when the reference is not "type:instance[:device]";
        /// the device is 0 when the reference names none.
        /// </summary>
        public bool GetBacnetReference(ref BacnetObjectTypes objectType, ref uint objectInstance, ref uint deviceInstance)
        {
            if (string.IsNullOrEmpty(BacnetReference))
            {
                return false;
            }
            string[] parts = BacnetReference.Split(':');
            BacnetObjectTypes type;
            uint instance;
            uint device = 0;
            if (parts.Length < 2 || parts.Length > 3
                || !Enum.TryParse(parts[0].Trim(), true, out type)
                || !uint.TryParse(parts[1].Trim(), out instance)
                || (parts.Length == 3 && !uint.TryParse(parts[2].Trim(), out device)))
            {
                return false;
            }
            objectType = type;
            objectInstance = instance;
            deviceInstance = device;
            return true;
        }
        #endregion BACnet reference

        /// <summary>
        /// Copies the gateway references of another channel.
        /// </summary>
        protected void CopyReferencesFrom(GatewayChannelEntry other)
        {
            CytezaReference = other.CytezaReference;
            ModbusReference = other.ModbusReference;
            BacnetReference = other.BacnetReference;
        }
    }
}
