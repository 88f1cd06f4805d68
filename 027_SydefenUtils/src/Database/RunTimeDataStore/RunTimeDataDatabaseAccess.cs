/*
 * Keeps named runtime values in a table (ID, Name, Value, Type, RowVersion, AssemblyName),
 * identified by an ID together with a Name. InitRunTimeDataDatabaseAccessLayer opens the
 * connection, creates the table if missing and sets IsInitialized. SetValue, SetRawValue, GetValue
 * and GetRawValues do nothing (or return null) until IsInitialized is true, and run under the
 * _RTDBAccess lock. SetValueWithType, SetRTValueList and DeleteValue call the access object
 * directly, without that check or lock. RTDataRecord is a plain holder for one such value.
 */
using System;
using System.Collections.Generic;

namespace Sydefen.Utils.Database.RunTimeDataStore {

    public class RTDataRecord {
        public uint AutoIncrementId { get; set; }
        public string TableName { get; set; }
        public string Name { get; set; }
        public Object Value { get; set; }

        public RTDataRecord() {
        }

        public RTDataRecord(uint AutoIncrementId, string TableName, string Name, Object Value) {
            this.AutoIncrementId = AutoIncrementId;
            this.TableName = TableName;
            this.Name = Name;
            this.Value = Value;
        }
    }

    public class RunTimeDataDatabaseAccessLayer :
        Sydefen.Definitions.Database.IDatabaseAccessLayer {
        #region private variables

        #region Database
        private IDatabaseAccess _DatabaseAccess;
        private bool _IsInitialized = false;
        #endregion

        #region RunTimeData Database definitions
        private string _DatabaseName = " ";
        private string _TableName = "RealTimeDataTable";
        /// <summary>
        /// Column names in table order; GetDataTable builds its empty schema from this list.
        /// </summary>
        private string[] _Columns = new string[] { "ID", "Name", "Value", "Type", "RowVersion", "AssemblyName" };

        #endregion

        /// <summary>
        /// Instance lock serialising table creation and the guarded reads and writes on
        /// _DatabaseAccess.
        /// </summary>
        private readonly object _RTDBAccess = new object();
        private static object m_lock = new object();

        #endregion
        #region ctor
        public RunTimeDataDatabaseAccessLayer() {

        }

        #endregion

        #region public methods
        /// <summary>
        /// Returns an empty in-memory table with the six column names.
        /// DataColumnCollection.Add(string) gives each column the String type, whatever its type in
        /// the database.
        /// </summary>
        public System.Data.DataTable GetDataTable() {
            System.Data.DataTable table = new System.Data.DataTable("RealTimeDataTable");

            foreach (string c in _Columns) {
                table.Columns.Add(c);
            }
            return table;
        }

        /// <summary>
        /// The guarded methods dereference _DatabaseAccess whenever this is true, so true only
        /// makes sense after a successful InitRunTimeDataDatabaseAccessLayer.
        /// </summary>
        public bool IsInitialized {
            get { return _IsInitialized; }
            set { _IsInitialized = value; }
        }

        /// <summary>
        /// Connection options for this store: pooling, synchronous off and an in-memory journal,
        /// with no failifmissing entry.
        /// </summary>
        private List<KeyValuePair<string, string>> ConnectionSettings(Definitions.DatabaseDef.DatabaseType dbt) {
            List<KeyValuePair<string, string>> sList = new List<KeyValuePair<string, string>>();

            sList.Add(new KeyValuePair<string, string>("password", "Pwd"));
            sList.Add(new KeyValuePair<string, string>("pooling", "True"));
            sList.Add(new KeyValuePair<string, string>("synchronous", "Off"));
            sList.Add(new KeyValuePair<string, string>("journal mode", "Memory"));

            return sList;
        }

        /// <summary>
        /// Name selection matches the media library: Access and SQLite keep the full path; other
        /// types keep only the file name without extension.
        /// </summary>
        public void InitRunTimeDataDatabaseAccessLayer(
        string DatabasePathAndName,
        Definitions.DatabaseDef.DatabaseType DBType) {
            try {
                if ((DBType == Definitions.DatabaseDef.DatabaseType.ACCESS_2003) ||
                    (DBType == Definitions.DatabaseDef.DatabaseType.ACCESS_2007) ||
                    (DBType == Definitions.DatabaseDef.DatabaseType.SqliteDb))
                    _DatabaseName = DatabasePathAndName;
                else {
                    _DatabaseName = System.IO.Path.GetFileNameWithoutExtension(DatabasePathAndName);
                }

                _DatabaseAccess = Sydefen.Utils.Database.DatabaseAccessCreator.CreateDatabaseAccess(DBType);
                _DatabaseAccess.InitializeConnectionToDatabase(_DatabaseName, ConnectionSettings(DBType));
                CreateRunTimeDataTable();
                // Set only after the table exists, so a failure leaves the guarded methods
                // inactive.
                _IsInitialized = true;
            } catch (Exception ex) {
                Definitions.SimpleTrace.Error("InitRuntimeDatabaseAccessLayer fails: " + ex.ToString());
                // The thrown exception carries only a generic message with no inner exception; the
                // details exist only in the trace log.
                throw new Exception("Initialization of Project Runtime Database fails!");
            }
        }

        public string GetDatabasePathName() {
            return _DatabaseName;
        }

        #region private methods
        /// <summary>
        /// Runs under _RTDBAccess and only when the table is missing. Fields are added in the same
        /// order as _Columns.
        /// </summary>
        private void CreateRunTimeDataTable() {
            lock (_RTDBAccess) {
                if (!(_DatabaseAccess.TableExists(_TableName))) {
                    Definitions.SimpleTrace.Verbose("Creating table RunTimeDataTable: " + _TableName);

                    // create table:
                    List<Definitions.Database.TableFieldDefinitionStruct> tableFieldDefinitionList =
                        new List<Definitions.Database.TableFieldDefinitionStruct>();
                    tableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition("ID", 0,
                        typeof(Int32), false, false, false, false));

                    tableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition("Name", 150,
                        typeof(String), false, false, false, false));

                    tableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition("Value", 0,
                        typeof(String), false, false, true, false));

                    tableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition("Type", 0,
                        typeof(String), false, false, false, false));

                    tableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition("RowVersion", 0,
                        typeof(Int32), false, true, false, true));

                    tableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition("AssemblyName", 200,
                        typeof(String), false, false, false, false));

                    _DatabaseAccess.CreateTable(_TableName, tableFieldDefinitionList);
                    tableFieldDefinitionList.Clear();

                    tableFieldDefinitionList = null;

                }

            }
        }

        /// <summary>
        /// removes the given entry.
        /// </summary>
        /// <param name="AutoIncrementID">ID in table.</param>
        public void DeleteValue(uint AutoIncrementID, string Name) {
            try {
                //we have to remove the element with this specific ID from the Database:
                string sCondition = string.Format("ID = {0} AND Name = '{1}'", AutoIncrementID, (Name ?? string.Empty).Replace("'", "''"));
                _DatabaseAccess.DeleteRow(_TableName, sCondition);
            } catch (Exception ex) {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// sets a RunTimeData parameter in the database.
        /// </summary>
        public void SetValue(UInt32 AutoIncrementID, String Name, Object Value) {

            // A null Value is ignored rather than written, so SetValue cannot be used to clear a
            // stored value.
            if ((Value != null) && (IsInitialized == true)) {
                lock (_RTDBAccess) {
                    _DatabaseAccess.SetValue(_TableName, AutoIncrementID, Name, Value);
                }
            }

        }

        /// <summary>
        /// Not gated by IsInitialized and not locked; before initialization _DatabaseAccess is null
        /// and this throws.
        /// </summary>
        public void SetValueWithType(UInt32 ID, string Name, String Value, String Type) {
            _DatabaseAccess.SetValueWithType(_TableName, ID, Name, Value, Type);
        }

        public void SetRawValue(UInt32 AutoIncrementID, String Name, String sType, String sAssembly, String Value) {
            // Same gate as SetValue: a null Value, or an uninitialized layer, makes the call a
            // no-op.
            if ((Value != null) && (IsInitialized == true)) {
                lock (_RTDBAccess) {
                    _DatabaseAccess.SetRawValue(_TableName, AutoIncrementID, Name, sType, sAssembly, Value);
                }
            }
        }

        public void SetRTValueList(UInt32 AutoIncrementID, Definitions.Lists.RTValuesList ValueList) {
            _DatabaseAccess.SetRTValueList(_TableName, AutoIncrementID, ValueList);
        }

        /// <summary>
        /// gets a RunTimeData parameter from the database.
        /// </summary>
        /// <returns>returns the value.</returns>
        public Object GetValue(UInt32 AutoIncrementID, String Name) {
            Object obj = null;
            // Returns null both when the layer is not initialized and when the access object
            // returns null, so callers cannot tell the two apart.
            if (IsInitialized == true) {
                lock (_RTDBAccess) {
                    obj = _DatabaseAccess.GetValue(_TableName, AutoIncrementID, Name);
                }
            }
            return obj;
        }

        public System.Data.DataTable GetRawValues(UInt32 ID) {
            System.Data.DataTable table = null;

            // Returns null until the layer is initialized.
            if (IsInitialized == true) {
                lock (_RTDBAccess) {
                    table = _DatabaseAccess.GetRawValues(_TableName, ID);
                }
            }
            return table;
        }

        /// <summary>
        /// Closes and drops the connection; a second call does nothing.
        /// </summary>
        public void Uninitialize() {
            if (_DatabaseAccess != null) {
                _DatabaseAccess.DisposeDatabaseConnection();
                _DatabaseAccess = null;
            }
        }
        #endregion
        #endregion
    }
}
