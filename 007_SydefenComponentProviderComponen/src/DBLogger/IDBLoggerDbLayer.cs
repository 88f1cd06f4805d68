/*
 * Contract for a database logging layer: check or open a connection with server, port and
 * credentials, write one typed value into a named database, table and field, then Dispose.
 */
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.DBLogger
{
    interface IDBLoggerDbLayer
    {
        bool IsConnected();
        bool Connect(string server, int port, string user, string password, string database);
        int LogData(string DBName, string TableName, string FieldName, TypeSurrogate tp, object value);
        void Dispose();
    }
}
