/*
 * Implements the logger's database layer on MySQL. Connect builds a connection string without a
 * database, creates that database if it is missing and switches to it. After that, every statement
 * opens the connection, runs and closes it again through DoExcecuteNonQueryCommand. LogData first
 * makes sure a per-channel table exists with an auto-increment index, a timestamp and a value
 * column, then appends one row through a data adapter. Dispose drops the connection object, which
 * makes IsConnected false so the caller connects again.
 */
using System;
using System.Linq;
using System.Text;

using System.Data.Common;
using System.Data.OleDb;
using Sydefen.Definitions;

using MySql.Data.MySqlClient;
using System.Data;

namespace Sydefen.ComponentProvider.Components.DBLogger
{
    internal class MySQLDbLayer : IDBLoggerDbLayer
    {
        MySqlConnection _Connection;

        public MySqlConnection Connection
        {
            get { return _Connection; }
        }

        /// <summary>
        /// Returns true whenever a connection object exists. The connection itself is closed
        /// between commands, so this does not mean a connection is currently open.
        /// </summary>
        public bool IsConnected()
        {
            return _Connection != null;
        }

        /// <summary>
        /// Returns false and leaves no connection object when any step throws. On success the
        /// connection object is kept, closed, for later commands.
        /// </summary>
        public bool Connect(string server, int port, string user, string password, string database)
        {
            bool ok = true;

            try
            {
                string constr = GetConnectionString(server, port, user, password);
                _Connection = new MySqlConnection(constr);

                // SelectDatabase runs CREATE DATABASE IF NOT EXISTS on the new connection, so the
                // ChangeDatabase call below finds the database.
                if (!SelectDatabase(database))
                {
                    _Connection.Dispose();

                    _Connection = null;
                    ok = false;
                }
                else
                {
                    _Connection.Open();
                    _Connection.ChangeDatabase(database);
                    _Connection.Close();
                }
            }
            catch (Exception ex)
            {
                ok = false;
                SimpleTrace.Error(ex.ToString());
                if (_Connection != null)
                {
                    _Connection.Dispose();
                    _Connection = null;
                }
            }
            finally
            {
                // Closes the connection after a successful connect; after an exception it is
                // already disposed and null.
                if (_Connection != null)
                    _Connection.Close();
            }

            return ok;
        }

        /// <summary>
        /// Returns the CreateTable result (rows affected, or -1 when the statement threw), replaced
        /// by -1 when the insert fails. The value column is always named Wert.
        /// </summary>
        public int LogData(string DBName, string TableName, string FieldName, TypeSurrogate tp, object value)
        {
            int ret = -1;
            ret = CreateTable(DBName, TableName, "Wert", tp);
            if (!InsertValue(DBName, TableName, FieldName, value))
                ret = -1;

            return ret;
        }

        /// <summary>
        /// Returns false and traces the exception on any failure.
        /// </summary>
        public bool InsertValue(string DBName, string TableName, string FieldName, object value)
        {
            bool bOK = true;

            try
            {
                SelectDb(_Connection.Database);

                // The command builder derives the INSERT statement from this SELECT, so the table
                // must already exist with its columns; the CreateTable call in LogData provides
                // that.
                MySqlDataAdapter _data = new MySqlDataAdapter(string.Format("SELECT * FROM {0}", QuoteIdentifier(TableName)), _Connection);
                MySqlCommandBuilder _build = new MySqlCommandBuilder(_data);
                _data.InsertCommand = _build.GetInsertCommand();
                DataSet ds = new DataSet();
                // Fill loads the table's schema and rows, so NewRow gets the three columns in
                // creation order.
                _data.Fill(ds, TableName);

                DataTable _table = ds.Tables[TableName];
                DataRow oRow = _table.NewRow();
                // Column 0 is the auto-increment Index and is left to the server; column 1 is
                // DatumZeit and column 2 is the value column.
                oRow[1] = DateTime.Now;
                oRow[2] = value;
                _table.Rows.Add(oRow);

                _data.Update(ds, TableName);
            }
            catch (Exception ex)
            {
                bOK = false;
                SimpleTrace.Error(ex.ToString());
            }

            return bOK;
        }

        private string GetConnectionString(string server, int port, string user, string password)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("server={0};port={1};uid={2};pwd={3}", server, port, user, password));
            return sb.ToString();
        }

        /// <summary>
        /// Wraps a name in backticks and doubles any backtick inside it, so a`b becomes `a``b`. A
        /// null name is treated as an empty name.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }

        private bool SelectDatabase(string DBName)
        {
            string sql = string.Format("CREATE DATABASE IF NOT EXISTS {0}", QuoteIdentifier(DBName));
            int ret = DoExcecuteNonQueryCommand(sql);
            return true;
        }


        private void SelectDb(string DBName)
        {
            try
            {
                string sql = string.Format("USE {0}", QuoteIdentifier(DBName));
                int ret = DoExcecuteNonQueryCommand(sql);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private int CreateTable(string DBName, string TableName, string FieldName, TypeSurrogate DataType)
        {
            int retValue = -1;

            // Example: a channel named Temp with type Double gives CREATE TABLE IF NOT EXISTS
            // `Temp` (`Index` INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY, DatumZeit
            // DATETIME, `Wert` DOUBLE ).
            string sql = string.Format("CREATE TABLE IF NOT EXISTS {0} (`Index` INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY, DatumZeit DATETIME, {1} {2} )", QuoteIdentifier(TableName), QuoteIdentifier(FieldName), GetDataType(DataType.DataType));
            retValue = DoExcecuteNonQueryCommand(sql);

            return retValue;
        }

        /// <summary>
        /// Maps by full type name. All integer widths share INTEGER, float maps to REAL and double
        /// to DOUBLE. A type not listed yields an empty string, which leaves the column without a
        /// type in CREATE TABLE.
        /// </summary>
        private string GetDataType(Type DotNetDataType)
        {
            string sDataType = string.Empty;

            if (DotNetDataType.FullName == typeof(sbyte).FullName)
                sDataType = "INTEGER";
            else if (DotNetDataType.FullName == typeof(byte).FullName)
                sDataType = "INTEGER";
            else if (DotNetDataType.FullName == typeof(Int16).FullName)
                sDataType = "INTEGER";
            else if (DotNetDataType.FullName == typeof(Int32).FullName)
                sDataType = "INTEGER";
            else if (DotNetDataType.FullName == typeof(Int64).FullName)
                sDataType = "INTEGER";
            else if (DotNetDataType.FullName == typeof(double).FullName)
                sDataType = "DOUBLE";
            else if (DotNetDataType.FullName == typeof(float).FullName)
                sDataType = "REAL";
            else if (DotNetDataType.FullName == typeof(DateTime).FullName)
                sDataType = "DATETIME";
            else if (DotNetDataType.FullName == typeof(decimal).FullName)
                sDataType = "DECIMAL";
            else if (DotNetDataType.FullName == typeof(string).FullName)
                sDataType = "TEXT";
            else if (DotNetDataType.FullName == typeof(byte[]).FullName)
                sDataType = "BLOB";
            else if (DotNetDataType.FullName == typeof(Guid).FullName)
                sDataType = "GUID";
            else if (DotNetDataType.FullName == typeof(bool).FullName)
                sDataType = "BOOLEAN";
            return sDataType;
        }

        /// <summary>
        /// Opens the connection for a single statement and closes it again. Returns the
        /// affected-row count, or -1 when opening or executing threw, including when no connection
        /// object exists.
        /// </summary>
        private int DoExcecuteNonQueryCommand(string SqlCmd)
        {
            int ret = -1;

            try
            {
                _Connection.Open();

                using (var cmd = new MySqlCommand(SqlCmd, Connection))
                {
                    ret = cmd.ExecuteNonQuery();
                }

                _Connection.Close();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                // Closes the connection on the exception path, where the close inside the try was
                // skipped.
                if (_Connection != null)
                    _Connection.Close();
            }

            return ret;
        }

        /// <summary>
        /// Returns at once when there is no connection, so repeated calls do nothing. Setting the
        /// field to null makes IsConnected return false.
        /// </summary>
        public void Dispose()
        {
            if (_Connection == null)
                return;

            _Connection.Dispose();
            _Connection = null;
        }
    }
}
