/*
 * Serial layer contract: set PortNumber, Start and Stop, write raw bytes, Purge, and receive bytes
 * one at a time through OnDataReceived.
 */
using System.IO.Ports;

namespace Sydefen.ComponentProvider.Components.SIB
{
    public interface LayerSerialInterface
    {
        event DataReceivedHandler OnDataReceived;
        int PortNumber { get; set; }
        void Start();
        void Stop();
        void Write(byte[] bytes);
        void Purge();
        int Counter { get; set; }
    }
}
