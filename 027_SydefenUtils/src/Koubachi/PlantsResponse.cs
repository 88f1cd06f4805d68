/*
 * Data contract for a serialized reply whose "plant" member maps to a list of Plant objects.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.Utils.Koubachi
{
    [DataContract]
    public class PlantsResponse
    {
        [DataMember(Name = "plant")]
        public List<Plant> plant { get; set; }
    }
}
