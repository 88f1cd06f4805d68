using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// The charge points of the OCPP component.
    /// </summary>
    [Serializable]
    public class OCPPChannelList : SharedPropertyCandidateDictionary<OCPPChannel>
    {
        /// <summary>
        /// The component's disable configurations and backends, handed to the channel editor
        /// with the list (the channels choose among them by name).
        /// </summary>
        public OCPPDisableConfigurationList _disableConfigs { get; set; } = new OCPPDisableConfigurationList();

        public OCPPProxyConfigList _ProxyBackends { get; set; } = new OCPPProxyConfigList();

        public Common.StringList UnallowedNames { get; set; } = new Common.StringList();
    }
}
