using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace Sydefen.Definitions.WCF
{
    /// <summary>
    /// Creates the WCF binding a stored binding type name stands for (the names of WCFDef, full
    /// or without "System.ServiceModel."). The bindings carry whole files (solutions, pages,
    /// databases), so their readers take contents of any size.
    /// </summary>
    public static class BindingCreator
    {
        /// <summary>
        /// The binding of the name; null for any other name.
        /// </summary>
        public static Binding GetBinding(string sBindingType)
        {
            string name = sBindingType == null ? string.Empty : sBindingType.Trim();
            if (!name.StartsWith("System.ServiceModel."))
            {
                name = "System.ServiceModel." + name;
            }
            switch (name)
            {
                case WCFDef.NET_TCP_BINDING:
                    return new NetTcpBinding() { ReaderQuotas = XmlDictionaryReaderQuotas.Max };
                case WCFDef.WS_DUAL_HTTP_BINDING:
                    return new WSDualHttpBinding() { ReaderQuotas = XmlDictionaryReaderQuotas.Max };
                case WCFDef.NET_NAMED_PIPE_BINDING:
                    return new NetNamedPipeBinding() { ReaderQuotas = XmlDictionaryReaderQuotas.Max };
                default:
                    return null;
            }
        }
    }
}
