/*
 * Callback carrying a byte array and two endpoints, used by
 * MultiIONetworkBinaryReceiver.DataReceived.
 */
using System.Net;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public delegate void IncomingBinaryData(byte[] pData, IPEndPoint SrcIpPort, IPEndPoint RemoteHost);
}
