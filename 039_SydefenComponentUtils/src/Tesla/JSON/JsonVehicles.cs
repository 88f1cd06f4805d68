using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Tesla.JSON
{
    /// <summary>
    /// The answer of the vehicle list request: the account's cars and their count.
    /// </summary>
    public class JsonVehicles
    {
        public List<JsonVehicle> response { get; set; } = new List<JsonVehicle>();

        public int count { get; set; }
    }
}
