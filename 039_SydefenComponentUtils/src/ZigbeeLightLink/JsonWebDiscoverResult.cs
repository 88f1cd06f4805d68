/*
 * Deserialized result of a web discovery query: a list of devices, each with its internal address,
 * port, id, name and MAC address.
 */
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    public class JsonWebDiscoverResult
    {
        public List<Device> devices { get; set; }
    }

    public class Device
    {
        public string internalipaddress { get; set; }
        public int internalport { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string macaddress { get; set; }
    }
}
