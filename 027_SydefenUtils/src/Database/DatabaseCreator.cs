using Sydefen.Definitions;
using Sydefen.Utils.Database.RunTimeDataStore;

namespace Sydefen.Utils.Database
{
    /// <summary>
    /// Opens the databases of a solution that are kept as runtime value tables.
    /// </summary>
    public static class DatabaseCreator
    {
        /// <summary>
        /// The components' configuration values (RunTimeConfigData.EisDB): a runtime value table
        /// in the SQLite file given, created when missing.
        /// </summary>
        public static RunTimeDataDatabaseAccessLayer CreateRTConfigDataDatabaseAccess(string DatabasePathAndName)
        {
            RunTimeDataDatabaseAccessLayer dal = new RunTimeDataDatabaseAccessLayer();
            dal.InitRunTimeDataDatabaseAccessLayer(DatabasePathAndName, DatabaseDef.DatabaseType.SqliteDb);
            return dal;
        }
    }
}
