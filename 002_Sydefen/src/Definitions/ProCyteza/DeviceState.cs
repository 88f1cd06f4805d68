using System.Collections.Generic;

namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// The present values of a device, one a query type.
    /// </summary>
    public class DeviceState
    {
        public int id { get; set; }
        public List<SingleState> values { get; set; }
    }
}
