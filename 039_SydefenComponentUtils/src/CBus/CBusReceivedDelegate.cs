/*
 * Event signature and payload for one received C-Bus command: the cleaned hex line plus its
 * decoded address, command and value bytes.
 */
using System;

namespace Sydefen.ComponentUtils.CBus
{
    public delegate void CBusReceivedDelegate(CBusReceivedEventArgs Args);


    public class CBusReceivedEventArgs : EventArgs
    {
        public string receivedString;

        public byte application;
        public byte network;
        public byte group;
        public byte device;
        public byte command;
        public byte value;

    }
}
