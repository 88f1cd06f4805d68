using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// One service of a device with the cloud's IDs of its instances, as a saved solution holds it.
    /// </summary>
    [Serializable]
    public class GardenaNewService
    {
        public Services Service { get; set; }

        public List<string> Ids { get; set; } = new List<string>();
    }
}
