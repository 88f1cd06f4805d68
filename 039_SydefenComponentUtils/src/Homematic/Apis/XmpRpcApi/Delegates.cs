/*
 * Handler type for XML-RPC client events, given as XmlRpcClientEvent.
 */
namespace Sydefen.ComponentUtils.Homematic.Apis.XmpRpcApi;

public delegate void XmlRpcClientEventReceivedDelegate(XmlRpcClientEvent Args);
