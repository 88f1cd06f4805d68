/*
 * Adds a nullable StationName text column to one history table inside an SQLite database file.
 * Convert turns any failure of AddColumn into one localized conversion error. AddColumn builds the
 * table name from the file name, opens a private connection, runs one ALTER TABLE and closes the
 * connection whether or not the statement succeeded.
 */
using Sydefen.Definitions.SolutionConversion;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Sydefen.Utils.SolutionConversion.V19_V20
{
    public class OCCPDB_V19_V20_Converter : IDbConverter
    {
        /// <summary>
        /// Every exception from AddColumn is replaced by a new exception with the CONVERT_ERROR_MSG
        /// text, so callers only see that the conversion failed. The optional param is ignored.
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
            string sConnectionString = "Data Source=" + sDbFileOrName + ";" + "password=Pwd;pooling=True;synchronous=Off;journal mode=Memory;";
            SQLiteConnection SQLiteDBConn = new SQLiteConnection(sConnectionString);
            string sStation = Path.GetFileNameWithoutExtension(sDbFileOrName);
            // Removing every "OcppDB" from the file name without its extension gives the suffix;
            // "OcppDBNorth.db" gives "North".
            string sName = sStation.Replace(@"OcppDB", "");

            // The quoted identifier keeps the dot as part of the table name, so for "North" the
            // statement alters the table 'OcppHistory.North'. Doubling single quotes keeps the
            // name a single quoted token.
            string sSql = @"ALTER TABLE 'OcppHistory." + sName.Replace("'", "''") + "' ADD StationName NVARCHAR(255)";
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
            catch
            {
                throw new Exception();
            }
            finally
            {
                // The connection is closed and disposed here in every case, before Convert wraps
                // any error.
                if (SQLiteDBConn != null)
                {
                    SQLiteDBConn.Close();
                    SQLiteDBConn.Dispose();
                }
            }
        }
    }
}
