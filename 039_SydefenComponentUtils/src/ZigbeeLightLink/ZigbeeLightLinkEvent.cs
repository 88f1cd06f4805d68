/*
 * Event argument types for the light-link component. They carry debug and web-socket messages, and
 * for light, group and sensor state queries they carry the raw and formatted response strings
 * along with the parsed lists.
 */
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    public class ZigbeeLightLinkDebugEventArgs : EventArgs
    {
        public String message;
        public bool verbose;
    }

    public class ZigbeeLightLinkWebSocketMessageEventArgs : EventArgs
    {
        public String message;
    }

    public class ZigbeeLightLinkLightSatesReceivedEventArgs : EventArgs
    {
        public String response;
        public String responseFormated;
        public List<Lamp> Lamps;
    }

    public class ZigbeeLightLinkGroupSatesReceivedEventArgs : EventArgs
    {
        public String response;
        public String responseFormated;
        public List<Group> Groups;
    }

    public class ZigbeeLightLinkSensorSatesReceivedEventArgs : EventArgs
    {
        public String response;
        public String responseFormated;
        public List<Sensor> Sensors;
    }
}
