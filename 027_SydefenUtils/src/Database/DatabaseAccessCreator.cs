using System;
using Sydefen.Definitions;

namespace Sydefen.Utils.Database
{
    /// <summary>
    /// Hands out the database access for a database type. Only SQLite files have an access class;
    /// the Access database types are refused.
    /// </summary>
    public static class DatabaseAccessCreator
    {
        public static IDatabaseAccess CreateDatabaseAccess(DatabaseDef.DatabaseType DBType)
        {
            switch (DBType)
            {
                case DatabaseDef.DatabaseType.SqliteDb:
                    return new SQLiteDatabaseAccess();
                default:
                    throw new NotSupportedException("No database access for " + DBType);
            }
        }
    }
}
