using Sydefen.Component.Definitions;
using Sydefen.Definitions.Lists;
using Sydefen.Utils.Database.RunTimeDataStore;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The runtime values of a project's components, kept in the project's runtime database
    /// (DBs/RunTimeConfigData.EisDb), as the components reach it (IRTValueStore).
    /// </summary>
    internal class ProjectRTValueStore : IRTValueStore
    {
        #region Attributes
        private readonly RunTimeDataDatabaseAccessLayer _Database;
        #endregion Attributes

        #region Constructors
        public ProjectRTValueStore(RunTimeDataDatabaseAccessLayer database)
        {
            _Database = database;
        }
        #endregion Constructors

        #region IRTValueStore
        public object GetValue(uint AutoIncrementID, string Name)
        {
            return _Database.GetValue(AutoIncrementID, Name);
        }

        public void SetValue(uint AutoIncrementID, string Name, object Value)
        {
            _Database.SetValue(AutoIncrementID, Name, Value);
        }

        public void SetRTValueList(uint AutoIncrementID, RTValuesList ValueList)
        {
            _Database.SetRTValueList(AutoIncrementID, ValueList);
        }

        public void DeleteValue(uint AutoIncrementID, string Name)
        {
            _Database.DeleteValue(AutoIncrementID, Name);
        }
        #endregion IRTValueStore

        #region Methods
        public void Close()
        {
            _Database.Uninitialize();
        }
        #endregion Methods
    }
}
