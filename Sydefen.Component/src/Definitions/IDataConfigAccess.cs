using Sydefen.Definitions.Common;
using Sydefen.Utils.ConfigDBManager;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// A component that keeps its own configuration values (texts, appointments, lists the user
    /// edits at run time) in the runtime configuration database. The runtime connects each such
    /// component to the store after loading and disconnects it before unloading; the values are
    /// kept per component under its AutoIncrementID.
    /// </summary>
    public interface IDataConfigAccess
    {
        /// <summary>
        /// Hands the runtime configuration store to the component.
        /// </summary>
        void ConnectToRTConfigDataStore(ConfigDbAccessManager acc);

        void DisconnectFromRTConfigDataStore();

        /// <summary>
        /// The stored value of the named configuration value.
        /// </summary>
        object ConfigValuesLoad(string sName);

        void ConfigValuesStore(string sName, object Value);

        /// <summary>
        /// The connected store, or null.
        /// </summary>
        ConfigDbAccessManager GetConfigManager();

        /// <summary>
        /// The names under which the component keeps values (the runtime copies, exports and
        /// deletes these).
        /// </summary>
        StringList GetPropertyNames();
    }
}
