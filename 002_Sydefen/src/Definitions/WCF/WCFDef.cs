using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.WCF
{
    /// <summary>
    /// The WCF bindings a client may choose for its connection to the server, by the binding's
    /// type name (as the settings store them).
    /// </summary>
    public static class WCFDef
    {
        public const string NET_TCP_BINDING = "System.ServiceModel.NetTcpBinding";
        public const string WS_DUAL_HTTP_BINDING = "System.ServiceModel.WSDualHttpBinding";
        public const string NET_NAMED_PIPE_BINDING = "System.ServiceModel.NetNamedPipeBinding";

        public static StringList GetBindings()
        {
            StringList bindings = new StringList();
            bindings.Add(NET_TCP_BINDING);
            bindings.Add(WS_DUAL_HTTP_BINDING);
            bindings.Add(NET_NAMED_PIPE_BINDING);
            return bindings;
        }
    }
}
