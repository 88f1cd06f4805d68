using System.Collections.Generic;

namespace Sydefen.Definitions.Info
{
    [System.Serializable]
    public class LayerInfoList : List<LayerInfo>
    {
    }
}
