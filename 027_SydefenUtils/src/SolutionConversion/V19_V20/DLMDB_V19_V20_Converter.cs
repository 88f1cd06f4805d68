/*
 * Adds a nullable StationName text column to one history table inside an SQLite database file.
 * Convert wraps AddColumn so that any failure comes out as one localized conversion error.
 * AddColumn works out the table name from the file name, opens its own connection, runs a single
 * ALTER TABLE statement and closes the connection in every case.
 */
using Sydefen.Definitions.SolutionConversion;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Sydefen.Utils.SolutionConversion.V19_V20
{
    public class DLMDB_V19_V20_Converter : IDbConverter
    {
        /// <summary>
        /// Any exception from AddColumn becomes a new exception built from the CONVERT_ERROR_MSG
        /// resource. That covers a file that cannot be opened, a missing table or a column that
        /// already exists. The param argument is not read.
        /// </summary>
        public void Convert(string sDbFileOrName, object param = null)
        {
            try
            {
                AddColumn(sDbFileOrName);
            }
            catch (Exception)
            {
                throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Db_V19_V20_Converter"));
            }
        }

        private void AddColumn(string sDbFileOrName)
        {
            // The file path is inserted into the connection string as given. Pooling,
            // synchronous=Off and an in-memory journal are fixed options.
            string sConnectionString = "Data Source=" + sDbFileOrName + ";" + "password=Pwd;pooling=True;synchronous=Off;journal mode=Memory;";
            SQLiteConnection SQLiteDBConn = new SQLiteConnection(sConnectionString);
            string sStation = Path.GetFileNameWithoutExtension(sDbFileOrName);
            // The table suffix is the file name without its extension, with every "DlmDB" removed;
            // for example "DlmDBStation1.db" gives "Station1".
            string sName = sStation.Replace(@"DlmDB", "");

            // The whole name, dot included, sits inside one pair of quotes, so for "Station1" the
            // table altered is 'DLMHistory.Station1'. Single quotes in the suffix are doubled so
            // they cannot end the quoted name early.
            string sSql = @"ALTER TABLE 'DLMHistory." + sName.Replace("'", "''") + "' ADD StationName NVARCHAR(255)";
            try
            {
                SQLiteDBConn.Open();

                using (SQLiteCommand sqlCmd = new SQLiteCommand())
                {
                    sqlCmd.Connection = SQLiteDBConn;
                    sqlCmd.CommandText = sSql;
                    sqlCmd.CommandType = CommandType.Text;
                    sqlCmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw new Exception();
            }
            finally
            {
                // The finally block runs on success and on failure, so the file handle is released
                // before Convert rethrows.
                if (SQLiteDBConn != null)
                {
                    SQLiteDBConn.Close();
                    SQLiteDBConn.Dispose();
                }
            }
        }
    }
}
