using System.Collections.Generic;

namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// The present values of a device (GET /veldaza/api/devices/states), one a query type.
    /// </summary>
    public class DeviceState
    {
        public int id { get; set; }
        public List<SingleState> values { get; set; }
    }
}
