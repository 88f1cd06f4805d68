/*
 * Client for IWcfUpdateService over a named pipe. The constructor builds the endpoint from the
 * given address with a default NetNamedPipeBinding, and InvokeUpdate forwards the arguments
 * through the channel.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace Sydefen.UpdaterService
{
    public class WcfUpdateServiceProxy : ClientBase<IWcfUpdateService>
    {

        public WcfUpdateServiceProxy(string EndpointAddress) 
            : base(new ServiceEndpoint(ContractDescription.GetContract(typeof(IWcfUpdateService)), new NetNamedPipeBinding(), new EndpointAddress(EndpointAddress)))
        {
            
        }

        public void InvokeUpdate(string[] args)
        {
            this.Channel.TriggerUpdate(args);
        }
 
    }
}
