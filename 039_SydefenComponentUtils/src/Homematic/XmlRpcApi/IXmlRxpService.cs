/*
 * XML-RPC service contract for calls arriving from Homematic: method listing, batched calls, value
 * events and notices about new, deleted, updated, replaced and readded devices. Callers must use
 * the attribute strings, which can differ from the C# names, as with system.listMethods.
 */
using CookComputing.XmlRpc;
using System;

namespace Sydefen.ComponentUtils.Homematic.XmlRpcApi
{
    public partial interface IXmlRxpService
    {
        [XmlRpcMethod("system.listMethods")]
        string[] ListMethods(string interfaceId);

        /// <summary>
        /// Each struct in input stands for one call of the batch.
        /// </summary>
        [XmlRpcMethod("system.multicall")]
        string[] Multicall(XmlRpcStruct[] input);

        [XmlRpcMethod("event")]
        void Event(string interfaceId, string address, string valueKey, Object value);

        [XmlRpcMethod("listDevices")]
        DeviceDescription[] listDevices(string interface_id);

        [XmlRpcMethod("newDevices")]
        void newDevices(string interface_id, DeviceDescription[] dev_descriptions);

        [XmlRpcMethod("deleteDevices")]
        void deleteDevices(string interface_id, string[] addresses);

        [XmlRpcMethod("updateDevice")]
        void updateDevice(string interface_id, string address, int hint);

        [XmlRpcMethod("replaceDevice")]
        void replaceDevice(string interface_id, string oldDeviceAddress, string newDeviceAddress);

        [XmlRpcMethod("readdedDevice")]
        void readdedDevice(string interfaceId, string[] addresses);
    }
}
