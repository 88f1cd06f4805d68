using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// The external backends of the OCPP component, by their ID as text; a charge point refers to one by its
    /// ID (OCPPChannel.ProxyBackendId).
    /// </summary>
    [Serializable]
    public class OCPPProxyConfigList : SharedPropertyCandidateDictionary<OCPPProxyConfig>
    {
    }
}
