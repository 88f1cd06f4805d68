/*
 * XML-RPC.NET proxy contract for calls to Homematic; each XmlRpcMethod attribute gives the remote
 * method name, and init hands over a local XML-RPC URL and an id.
 */
using CookComputing.XmlRpc;
using System;

namespace Sydefen.ComponentUtils.Homematic.XmlRpcApi
{
    public interface IHomeMaticProxy : IXmlRpcProxy
    {
        [XmlRpcMethod("init")]
        void init(string localXmlRpcUrl, string id);

        [XmlRpcMethod("listDevices")]
        DeviceDescription[] ListDevices();

        [XmlRpcMethod("setValue")]
        void SetValue(string address, string valueKey, object value);

        [XmlRpcMethod("getValue")]
        Object GetValue(string address, string valueKey);

        [XmlRpcMethod("getParamsetDescription")]
        XmlRpcStruct GetParamSetDescription(string address, string paramsetType);
    }
}
