using System.Collections.Generic;

namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// A device as the ProCyteza REST interface describes it (GET /api/v1/devices): its id,
    /// name, kind, the names of its zone and room, and what can be queried and done.
    /// </summary>
    public class DeviceDescription
    {
        public int id { get; set; }
        public string name { get; set; }
        public ProCytezaDeviceTypes type { get; set; }
        public string zone { get; set; }
        public string room { get; set; }
        public List<QueryTypes> queryTypes { get; set; }
        public List<Actions> actions { get; set; }
    }
}
