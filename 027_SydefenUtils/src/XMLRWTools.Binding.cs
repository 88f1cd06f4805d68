using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Sydefen
{
    public static partial class XMLRWTools
    {
        /// <summary>
        /// The WCF binding a stored binding type name stands for (NetTcpBinding, WSDualHttpBinding,
        /// NetNamedPipeBinding, full or short name); null for any other name.
        /// </summary>
        public static Binding StringToBinding(string sBinding)
        {
            string name = sBinding == null ? string.Empty : sBinding.Trim();
            if (name.StartsWith("System.ServiceModel."))
            {
                name = name.Substring("System.ServiceModel.".Length);
            }
            switch (name)
            {
                case "NetTcpBinding":
                    return new NetTcpBinding();
                case "WSDualHttpBinding":
                    return new WSDualHttpBinding();
                case "NetNamedPipeBinding":
                    return new NetNamedPipeBinding();
                default:
                    return null;
            }
        }
    }
}
