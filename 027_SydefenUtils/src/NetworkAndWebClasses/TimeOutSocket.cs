using System;
using System.Net;
using System.Net.Sockets;

namespace Sydefen.Utils.NetworkAndWebClasses
{
    /// <summary>
    /// A TCP connection that gives up after a time: the connected client, or null when the peer
    /// did not accept within the time (in milliseconds) or refused.
    /// </summary>
    public static class TimeOutSocket
    {
        public static TcpClient Connect(IPEndPoint endPoint, int timeout)
        {
            TcpClient client = new TcpClient(endPoint.AddressFamily);
            try
            {
                IAsyncResult result = client.BeginConnect(endPoint.Address, endPoint.Port, null, null);
                if (result.AsyncWaitHandle.WaitOne(timeout) && client.Connected)
                {
                    client.EndConnect(result);
                    return client;
                }
            }
            catch (SocketException)
            {
            }
            client.Close();
            return null;
        }
    }
}
