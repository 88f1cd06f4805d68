/*
 * Stores and restores a NetValueList in a single table through an IDatabaseAccess instance chosen
 * by database type. Initialize must run first: it creates the access object, connects with fixed
 * settings and creates the table when it is missing. Restore and store pass the table name to the
 * access object, and Uninitialize drops the connection and the access object.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using System;
using System.Collections.Generic;

namespace Sydefen.Utils.Database
{
    public class SpNetValueDatabaseAccessLayer : IDatabaseAccessLayer
    {
        #region members
        private IDatabaseAccess _DatabaseAccess;

        private string _DatabaseName = " ";
        private string _TableName = "SpNetValuesTable";
        private string[] _Columns = { "ID", "NetID", "Value", "Type", "AssemblyName" };
        #endregion

        /// <summary>
        /// Returns the same four settings for every database type: pooling on, synchronous writes
        /// off and the journal kept in memory.
        /// </summary>
        private List<KeyValuePair<string, string>> ConnectionSettings(DatabaseDef.DatabaseType dbt)
        {
            List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();

            result.Add(new KeyValuePair<string, string>("password", "DB_PASSWORD_PLACEHOLDER"));
            result.Add(new KeyValuePair<string, string>("pooling", "True"));
            result.Add(new KeyValuePair<string, string>("synchronous", "Off"));
            result.Add(new KeyValuePair<string, string>("journal mode", "Memory"));

            return result;
        }

        /// <summary>
        /// Any exception in these steps is only logged. If creating the access object fails,
        /// _DatabaseAccess stays null and later calls to RestoreNetValuesFromDB or
        /// StoreNetValuesInDB throw.
        /// </summary>
        public void Initialize(string DatabaseName, DatabaseDef.DatabaseType DBType)
        {
            try
            {
                _DatabaseName = DatabaseName;

                _DatabaseAccess = DatabaseAccessCreator.CreateDatabaseAccess(DBType);

                _DatabaseAccess.InitializeConnectionToDatabase(_DatabaseName, ConnectionSettings(DBType));

                CreateTable();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void CreateTable()
        {
            // A table that already exists is kept unchanged, so field definitions added later
            // reach only new databases.
            if (!_DatabaseAccess.TableExists(_TableName))
            {
                SimpleTrace.Verbose("Creating table RunTimeDataTable: " + _TableName);

                List<TableFieldDefinitionStruct> TableFields = new List<TableFieldDefinitionStruct>();

                TableFields.Add(_DatabaseAccess.SetFieldDefinition("NetID", 0, typeof(int), false, false, false, false));
                TableFields.Add(_DatabaseAccess.SetFieldDefinition("Value", 0, typeof(string), false, false, true, false));
                TableFields.Add(_DatabaseAccess.SetFieldDefinition("Type", 0, typeof(string), false, false, false, false));
                TableFields.Add(_DatabaseAccess.SetFieldDefinition("AssemblyName", 200, typeof(string), false, false, false, false));


                _DatabaseAccess.CreateTable(_TableName, TableFields);

                TableFields.Clear();
                TableFields = null;
            }
        }

        public NetValueList RestoreNetValuesFromDB()
        {
            NetValueList result = new NetValueList();

            // The empty list made above is replaced by the list the access object returns.
            result = _DatabaseAccess.GetNetValues(_TableName);

            return result;
        }

        public void StoreNetValuesInDB(NetValueList NetValues)
        {
            _DatabaseAccess.SetNetValues(_TableName, NetValues);
        }

        public void Uninitialize()
        {
            // The null check makes repeated calls, or a call after a failed Initialize, do
            // nothing.
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
                _DatabaseAccess = null;
            }
        }
    }
}
