using System.ServiceModel.Channels;
using Sydefen.Definitions.WCF;

namespace Sydefen
{
    public static partial class XMLRWTools
    {
        /// <summary>
        /// The WCF binding a stored binding type name stands for (BindingCreator: NetTcpBinding,
        /// WSDualHttpBinding, NetNamedPipeBinding, full or short name); null for any other name.
        /// </summary>
        public static Binding StringToBinding(string sBinding)
        {
            return BindingCreator.GetBinding(sBinding);
        }
    }
}
