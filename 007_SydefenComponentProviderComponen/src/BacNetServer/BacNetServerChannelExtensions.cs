using System.IO.BACnet;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetServer;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    /// <summary>
    /// What the BACnet server reads from a channel in terms of the BACnet library (which the
    /// definitions do not reference).
    /// </summary>
    public static class BacNetServerChannelExtensions
    {
        /// <summary>
        /// The kind of the trend log's records, from the object type.
        /// </summary>
        public static BacnetTrendLogValueType GetTrendLogType(this BacNetServerChannel channel)
        {
            switch (channel.ObjectType)
            {
                case BacnetObjectTypes.OBJECT_BINARY_INPUT:
                case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
                case BacnetObjectTypes.OBJECT_BINARY_VALUE:
                    return BacnetTrendLogValueType.TL_TYPE_BOOL;
                case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
                case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
                case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
                case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
                    return BacnetTrendLogValueType.TL_TYPE_UNSIGN;
                case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
                    return BacnetTrendLogValueType.TL_TYPE_SIGN;
                default:
                    return BacnetTrendLogValueType.TL_TYPE_REAL;
            }
        }
    }
}
