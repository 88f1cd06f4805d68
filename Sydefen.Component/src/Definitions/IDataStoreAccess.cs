using Sydefen.Utils.Database;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// A component that keeps records (logs, histories, messages) in a database of its own. The
    /// runtime opens the database named by GetDataStoreIdentifier and connects the component to it
    /// after loading, and disconnects it before unloading.
    /// </summary>
    public interface IDataStoreAccess
    {
        /// <summary>
        /// The name of the component's database, unique per component instance.
        /// </summary>
        string GetDataStoreIdentifier();

        void ConnectToDataStore(IDatabaseAccess acc);

        void DisconnectFromDataStore();
    }
}
