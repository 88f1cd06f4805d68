using Sydefen.Definitions.Lists;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Store of the runtime values that components keep across restarts (counter states, last
    /// delays, ...), one set of named values per component, keyed by its AutoIncrementID. The
    /// runtime hands it to each component (SydefenComponent.RTValueStore); the runtime data table
    /// of Sydefen.Utils (RunTimeDataDatabaseAccessLayer) has these members.
    /// </summary>
    public interface IRTValueStore
    {
        /// <summary>
        /// The stored value, or null if there is none.
        /// </summary>
        object GetValue(uint AutoIncrementID, string Name);

        void SetValue(uint AutoIncrementID, string Name, object Value);

        void SetRTValueList(uint AutoIncrementID, RTValuesList ValueList);

        void DeleteValue(uint AutoIncrementID, string Name);
    }
}
