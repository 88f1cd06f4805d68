/*
 * Holds one message payload, as raw bytes and as JSON text, together with its target device and
 * port. It also carries frame and resend counters that the constructor leaves at their defaults.
 */
using System;

namespace Sydefen.ComponentUtils.Chirp
{
    public class MessageData
    {
        public UInt16 FrameCounter;
        public Definitions.Chirp.ChirpDevice Device;
        public int Port;
        public byte[] DataBytes;
        public string DataJson;
        public int ResendCounter;
        public DateTime ResendTimeStamp = DateTime.MinValue;

        public MessageData(Definitions.Chirp.ChirpDevice device,
         int port,
         byte[] dataBytes,
         string dataJson)
        {
            this.Device = device;
            this.Port = port;
            this.DataBytes = dataBytes;
            this.DataJson = dataJson;
        }
    }
}
