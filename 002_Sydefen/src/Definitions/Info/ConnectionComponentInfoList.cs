using System.Collections.Generic;

namespace Sydefen.Definitions.Info
{
    [System.Serializable]
    public class ConnectionComponentInfoList : List<ConnectionComponentInfo>
    {
    }
}
