/*
 * Signature of IMultiIOProxyTcpUdp.OnAsyncDataReceived, carrying a buffer, a byte count and both
 * endpoints.
 */
using System.Net;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public delegate void AsyncDataReceivedDelegate(byte[] Data, int nBytesReceived, IPEndPoint SrcIpPort, IPEndPoint DestIpPort);
}
