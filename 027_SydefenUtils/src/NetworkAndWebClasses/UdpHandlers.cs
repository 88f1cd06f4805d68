/*
 * Event argument types that carry a UDP receiver's debug text, its listening state, and each
 * received datagram with its sender's endpoint.
 */
using System;
using System.Net.Sockets;
using System.Net;

namespace Sydefen.Utils.NetworkAndWebClasses
{
    public class UdpReceiverDebugMessageReceivedEventArgs : EventArgs
    {
        public string message;
    }

    public class UdpReceiverListeningStateReceivedEventArgs : EventArgs
    {
        public bool listening;
    }

    public class UdpReceiverMessageReceivedEventArgs : EventArgs
    {
        public IPEndPoint remoteEndpoint;
        public byte[] data;
    }
}
