using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Info
{
    [Serializable]
    public class NetworkSharedPropertyInfoList : List<NetworkSharedPropertyInfo>
    {
    }
}
