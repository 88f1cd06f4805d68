/*
 * WCF service contract with one operation that triggers an update, passing string arguments.
 */
using System.ServiceModel;

namespace Sydefen.UpdaterService
{
    [ServiceContract]
    public interface IWcfUpdateService
    {
        [OperationContract]
        void TriggerUpdate(string[] args);
    }
}
