/*
 * Event signature and payload for a C-Bus status report: the cleaned line, its application and
 * start group, and a map from group number to value.
 */
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.CBus
{
    public delegate void CBusStatusReportDelegate(CBusStatusReportEventArgs Args);

    public class CBusStatusReportEventArgs : EventArgs
    {
        public string receivedString;
        public byte application;
        public byte network;
        public byte startGroup;
        public byte device;
        public byte command;
        public Dictionary<byte, byte> groupValues; // key: group_number, value: group_value 
        public CBusStatusReportEventArgs()
        {
            // The map is created here so parsers can add entries at once; an empty map means no
            // group was decoded.
            groupValues = new Dictionary<byte, byte>();
        }
    }
}
