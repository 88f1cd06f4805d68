using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// The external backends of the OCPP component, by key; a charge point refers to one by its
    /// ID (OCPPChannel.ProxyBackendId).
    /// </summary>
    [Serializable]
    public class OCPPProxyConfigList : Dictionary<string, OCPPProxyConfig>
    {
    }
}
