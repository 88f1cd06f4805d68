namespace Sydefen.Definitions
{
    /// <summary>
    /// Kinds of database files the programs open.
    /// </summary>
    public static class DatabaseDef
    {
        public enum DatabaseType
        {
            SqliteDb,
            ACCESS_2003,
            ACCESS_2007
        }
    }
}
