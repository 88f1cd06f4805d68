/*
 * Declares the controller's XML-RPC methods for CookComputing proxy generation. Each attribute
 * name is the remote method name. The URL is empty here because XmlRpcApi sets Url on each created
 * proxy, one for port 2000 and one for port 2001.
 */
using CookComputing.XmlRpc;
using System;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlRpcApi
{
    [XmlRpcUrl("")]
    public interface IHomeMaticProxy : IXmlRpcProxy
    {
        /// <summary>
        /// Registers URL as the callback target under INTERFACE_ID. XmlRpcApi.Close calls it with
        /// an empty id.
        /// </summary>
        [XmlRpcMethod("init")]
        object init(string URL, string INTERFACE_ID);

        [XmlRpcMethod("listDevices")]
        DeviceDescription[] ListDevices();

        [XmlRpcMethod("getParamsetDescription")]
        XmlRpcStruct GetParamSetDescription(string ADDRESS, string PARAMSET_TYPE);

        [XmlRpcMethod("getParamset")]
        XmlRpcStruct GetParamSet(string ADDRESS, String PARAMSET_TYPE);

        [XmlRpcMethod("getValue")]
        object GetValue(string channelAddress, string dataPointId);

        [XmlRpcMethod("setValue")]
        void SetValue(string channelAddress, string dataPointId, object value);
    }
}
