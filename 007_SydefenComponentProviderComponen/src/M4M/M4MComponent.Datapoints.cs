using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.M4M
{
    /// <summary>
    /// The component's register map, for its trimmer, which gives each meter a point a value.
    /// </summary>
    public partial class M4MComponent
    {
        internal IEnumerable<DatapointData> Datapoints
        {
            get { return _datapoints; }
        }
    }
}
