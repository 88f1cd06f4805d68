/*
 * Sets or removes the password of an existing SQLite file through ChangePassword. FailIfMissing
 * makes Open throw on a missing file instead of creating an empty one. Any failure, such as a
 * missing file or a wrong password, is caught and only logged as not needed, so callers never get
 * an exception.
 */
using Sydefen.Definitions;
using System;
using System.Data.SQLite;

namespace Sydefen.Utils.Database.DBTypes.SQLite
{
    public class SQLiteDatabaseHelper
    {
        public static void SetEncryption(String DbName, string Pwd)
        {
            // Declared outside the try so finally can close it when a later step throws.
            SQLiteConnection Verbindung = null;

            SQLiteConnectionStringBuilder myConnectionString = new SQLiteConnectionStringBuilder();
            myConnectionString.DataSource = DbName;
            myConnectionString.FailIfMissing = true;

            try
            {
                // No password is set, so this works only while the file is unencrypted; for an
                // encrypted file a call here throws and the catch logs it.
                Verbindung = new SQLiteConnection(myConnectionString.ToString());
                Verbindung.Open();
                Verbindung.ChangePassword(Pwd);
                SimpleTrace.Info("Password of RunTime Db was changed . . .");
            }
            catch
            {
                SimpleTrace.Info("Password change of Runtime Db not needed . . .");
            }
            finally
            {
                if (Verbindung != null && Verbindung.State == System.Data.ConnectionState.Open)
                {
                    Verbindung.Close();
                }
            }
        }

        public static void RemoveEncryption(String DbName, string Pwd)
        {
            SQLiteConnection Verbindung = null;

            SQLiteConnectionStringBuilder myConnectionString = new SQLiteConnectionStringBuilder();
            myConnectionString.DataSource = DbName;
            myConnectionString.FailIfMissing = true;
            // The current password opens the encrypted file; an empty new password then stores it
            // unencrypted.
            myConnectionString.Password = Pwd;

            try
            {
                Verbindung = new SQLiteConnection(myConnectionString.ToString());
                Verbindung.Open();
                Verbindung.ChangePassword(string.Empty);
                SimpleTrace.Info("Password of RunTime Db was changed . . .");
            }
            catch
            {
                SimpleTrace.Info("Password change of Runtime Db not needed . . .");
            }
            finally
            {
                if (Verbindung != null && Verbindung.State == System.Data.ConnectionState.Open)
                {
                    Verbindung.Close();
                }
            }
        }
    }
}
