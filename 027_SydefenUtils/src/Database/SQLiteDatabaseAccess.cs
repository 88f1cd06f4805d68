/*
 * Wraps one SQLite database file behind IDatabaseAccess. It creates files, tables, columns and
 * indexes, and runs inserts, updates, deletes and queries through two connections built from the
 * same connection string: _ReadCon for most reads and schema work, and _WriteCon for most writes.
 * Most public methods open their connection, run one or a few commands, then close it, so calls on
 * one instance are not meant to overlap. InitializeConnectionToDatabase or ChangeDatabase must run
 * first, since most other methods use the connections without a null check. A key-value layer
 * (SetValue, GetValue, the NetValue methods and the RT helpers) stores each value as a string with
 * its type name so reads can rebuild it: reference types as XML, value types through ToString.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Data.SQLite;
using Sydefen.Definitions;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Database;
using Sydefen.Utils.AssemblyTools;
using System.IO;

namespace Sydefen.Utils.Database
{
    public class SQLiteDatabaseAccess : IDatabaseAccess
    {
        /// <summary>
        /// Connection for most reads, and also for CreateTable, AddColumn and TableExists.
        /// Initialization creates it but does not open it; each operation opens and closes it
        /// around its own work.
        /// </summary>
        private SQLiteConnection _ReadCon;
        /// <summary>
        /// Connection for inserts, updates, deletes, index creation, VACUUM and raw statements. It
        /// is built from the same string as _ReadCon, so both point at the same file.
        /// </summary>
        private SQLiteConnection _WriteCon;
        /// <summary>
        /// Kept so _CounterConnection can be created later with the same settings. ChangeDatabase
        /// replaces it with a bare "Data Source=" string, which has no extra settings.
        /// </summary>
        private string _ConnectionString;
        /// <summary>
        /// Holds the file name without folder or extension, e.g. "a" for C:\db\a.db. It is set by
        /// InitializeConnectionToDatabase and ChangeDatabase.
        /// </summary>
        private string _DatabaseName;

        private bool ConnectionIsInitialized;

        /// <summary>
        /// Third connection, created by the first SetRTValueList call and reused after that. The RT
        /// helper methods run their commands on it while SetRTValueList holds it open inside a
        /// transaction.
        /// </summary>
        SQLiteConnection _CounterConnection;
        /// <summary>
        /// Reports _ReadCon.DataSource, or null when no connection exists yet. It is private and
        /// separate from the _DatabaseName field.
        /// </summary>
        private string DatabaseName
        {
            get
            {
                if( _ReadCon == null )
                    return null;
                else
                    return _ReadCon.DataSource;
            }
        }

        /// <summary>
        /// Leaves all three connections null, so IsConnectionInitialized returns false until
        /// InitializeConnectionToDatabase, or ChangeDatabase on an existing file, has run.
        /// </summary>
        public SQLiteDatabaseAccess()
        {
        
        }

        /// <summary>
        /// Checks only that _ReadCon has been created. It does not check that the connection is
        /// open or that the file can be reached, because initialization builds the connections
        /// without opening them.
        /// </summary>
        public override bool IsConnectionInitialized()
        {
            if( _ReadCon != null )
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds "Data Source=&lt;path&gt;;" followed by "Key=Value;" for each setting, e.g. path
        /// C:\db\a.db with {Version,3} gives "Data Source=C:\db\a.db;Version=3;". Keys and values
        /// are added unescaped, so a value with ';' or '=' in it ends up as extra connection
        /// settings. A password setting is left out.
        /// </summary>
        private string GetConnectionString(string DatabaseName, List<KeyValuePair<string, string>> Settings)
        {
            StringBuilder settings = new StringBuilder();
            settings.Append(String.Format("Data Source={0};", DatabaseName));
            foreach (KeyValuePair<string, string> pair in Settings)
            {
                // The served SQLite engine encrypts only with its separately licensed SEE
                // extension; with a password every open fails, so the database is kept plain.
                if (string.Equals(pair.Key, "password", StringComparison.OrdinalIgnoreCase))
                    continue;
                settings.Append(String.Format("{0}={1};", pair.Key, pair.Value));
            }

            return settings.ToString();
        }

        /// <summary>
        /// Configures the given connection.
        /// </summary>
        /// <param name="DatabaseName">FullPath of the Database-File</param>
        public override bool InitializeConnectionToDatabase(string DatabaseName, List<KeyValuePair<string, string>> ConnectionSettings)
        {            
            // Any exception from folder creation or connection construction is traced and makes
            // the result false. Nothing opens the file here, so problems with the file itself only
            // show up at the first Open in a later call.
            bool bRet = true;
                        
            try
            {                
                // SQLite needs the folder
                string _FolderName = Path.GetDirectoryName(DatabaseName);
                // For a bare file name such as "a.db", GetDirectoryName returns an empty string.
                // Exists then returns false and CreateDirectory throws, which the catch turns into
                // a false result.
                if (Directory.Exists(_FolderName) == false)
                    Directory.CreateDirectory(_FolderName);

                _ConnectionString = GetConnectionString(DatabaseName, ConnectionSettings);

                // Both connections get the identical string, including every setting passed in
                // except the password.
                _ReadCon = new SQLiteConnection(_ConnectionString);
                _WriteCon = new SQLiteConnection(_ConnectionString);

                _DatabaseName = Path.GetFileNameWithoutExtension(DatabaseName);

            }
            catch (Exception ex)
            {
                bRet = false;
                SimpleTrace.Error(ex.ToString());
            }
           
            return bRet;
        }

        public override void DisposeDatabaseConnection()
        {
            // Each of the three connections is closed, disposed and set to null on its own, so
            // this can run twice or before initialization. After it, most methods throw on the
            // null connections until the next initialize or change.
            if (_ReadCon != null)
            {
                _ReadCon.Close();
                _ReadCon.Dispose();
                _ReadCon = null;
            }
            if (_WriteCon != null)
            {
                _WriteCon.Close();
                _WriteCon.Dispose();
                _WriteCon = null;
            }

            if (_CounterConnection != null)
            {
                _CounterConnection.Close();
                _CounterConnection.Dispose();
                _CounterConnection = null;
            }
        }

        /// <summary>
        /// Disposes all connections and points the read and write connections at the new file,
        /// with a plain data source and none of the original connection settings;
        /// _CounterConnection is created again on next use.
        /// </summary>
        public override bool ChangeDatabase(string DatabaseName)
        {
            bool bRet = false;

            // A missing file returns false and leaves the current connections as they are. Unlike
            // CreateNewDatabase, this does not create the file.
            if (System.IO.File.Exists(DatabaseName))
            {
                DisposeDatabaseConnection();
                _ConnectionString = "Data Source=" + DatabaseName;
                _ReadCon = new SQLiteConnection(_ConnectionString);
                _WriteCon = new SQLiteConnection(_ConnectionString);
                _DatabaseName = Path.GetFileNameWithoutExtension(DatabaseName);
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// creates a Local Database
        /// </summary>
        /// <param name="DatabaseName">FullPath of the Database-File</param>
        public override bool CreateNewDatabase(string DatabaseName, List<KeyValuePair<string, string>> ConnectionSettings = null)
        {
            bool bRet = false;
            string connection = string.Empty;

            try
            {
                // An existing file returns false and is left untouched, so true means a new file
                // was actually made.
                if (File.Exists(DatabaseName) == false)
                {
                    // ConnectionSettings defaults to null; GetConnectionString iterates it, so an
                    // empty list is used then.
                    connection = GetConnectionString(DatabaseName, ConnectionSettings ?? new List<KeyValuePair<string, string>>());
                    // Opening a SQLite connection on a missing file creates the file, so
                    // open-then-close is what produces the empty database. The folder must already
                    // exist, because only InitializeConnectionToDatabase creates folders. This
                    // short-lived connection leaves _ReadCon and _WriteCon unchanged.
                    using (SQLiteConnection conn = new SQLiteConnection(connection))
                    {
                        conn.Open();
                        conn.Close();
                    }

                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bRet;
        }

        /// <summary>
        /// Creates a new Table in the database.
        /// </summary>
        /// <param name="TableName">The Tnane of the Table</param>
        /// <param name="FieldDefinitions">List if TableFieldDefinitionStruct descibes the Fields of the new Table</param>
        public override bool CreateTable(string TableName, List< TableFieldDefinitionStruct > FieldDefinitions)
        {
            // The CREATE statement is built before the try. An exception from GetSQLTableCreate,
            // such as one from a null FieldDefinitions, therefore reaches the caller instead of
            // giving false.
            bool bRet = true;

            string TableCreate = GetSQLTableCreate(TableName, FieldDefinitions);

            try
            {
                // If Open throws, the finally still calls Close, which does nothing on a
                // connection that never opened.
                _ReadCon.Open();
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = _ReadCon;
                    cmd.CommandText = TableCreate;
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                _ReadCon.Close();
            }
            return bRet;
        }

        public override DataTable GetColumnsNames(string TableName)
        {
            using (SQLiteCommand SQLCommand = new SQLiteCommand("PRAGMA table_info(" + TableName + ");"))
            {
                DataTable dtReturn = new System.Data.DataTable();
                SQLCommand.Connection = _WriteCon;
                SQLCommand.Connection.Open();
                SQLiteDataAdapter SQLAdapter = null;
                try
                {
                    SQLAdapter = new SQLiteDataAdapter(SQLCommand);
                    SQLAdapter.Fill(dtReturn);
                    return dtReturn;

                }
                finally
                {
                    _WriteCon.Close();
                }
            }
        }

        private string GetSQLTableCreate(string TableName, List < TableFieldDefinitionStruct > FieldDefinitions )
        {
            string ds = null;

            // For table T with Id (Int32, primary key) and Name (String, size 50, nullable), the
            // result is "CREATE TABLE 'T' (\n[Id] INTEGER  NOT NULL PRIMARY KEY,\n[Name]
            // NVARCHAR(50)   NULL )".
            ds = "CREATE TABLE '" + TableName + "' (\n";

            foreach (TableFieldDefinitionStruct FieldDefinition in FieldDefinitions)
            {
                // A primary key column drops UNIQUE and is forced to NOT NULL whatever its flags
                // say. The empty slots leave extra spaces, which SQLite ignores.
                ds += String.Format("[{0}] {1} {2} {3} {4},\n",
                    FieldDefinition.ColumnName,
                    GetSqlDataType(FieldDefinition.DataTypeDotNet, FieldDefinition.ColumnSize),
                    (FieldDefinition.IsUnique && !FieldDefinition.IsPrimaryKey) ? "UNIQUE" : "",
                    (FieldDefinition.AllowDBNull && !FieldDefinition.IsPrimaryKey) ? " NULL" : "NOT NULL",
                    (FieldDefinition.IsPrimaryKey ? "PRIMARY KEY" : "")
                );
            }

            // Strips the last ",\n" before closing the list. An empty FieldDefinitions gives
            // "CREATE TABLE 'T' ()", which SQLite rejects, so CreateTable returns false.
            ds = ds.TrimEnd(',', '\n') + ")";

            return ds;
        }

        public string GetSqlDataType(Type DotNetDataType, int length)
        {
            // The match is on the exact full type name. Any type not listed, including nullable
            // wrappers such as Int32?, gives an empty string, and the column is then declared with
            // no type in the generated SQL.
            string SqlDataType = String.Empty;

            if (DotNetDataType.FullName == "System.SByte")
            {
                SqlDataType = "INTEGER";
            }
            else if (DotNetDataType.FullName == "System.Byte")
            {
                SqlDataType = "INTEGER";
            }
            else if (DotNetDataType.FullName == "System.Int16")
            {
                SqlDataType = "INTEGER";
            }
            else if (DotNetDataType.FullName == "System.Int32")
            {
                SqlDataType = "INTEGER";
            }
            else if (DotNetDataType.FullName == "System.Int64")
            {
                SqlDataType = "INTEGER";
            }
            else if (DotNetDataType.FullName == "System.Double")
            {
                // In SQLite, FLOAT and REAL both get real affinity. DATETIME, DECIMAL, BOOLEAN and
                // GUID contain none of SQLite's affinity keywords, so those columns get numeric
                // affinity.
                SqlDataType = "FLOAT";
            }
            else if (DotNetDataType.FullName == "System.Single")
            {
                SqlDataType = "REAL";
            }
            else if (DotNetDataType.FullName == "System.DateTime")
            {
                SqlDataType = "DATETIME";
            }
            else if (DotNetDataType.FullName == "System.Decimal")
            {
                SqlDataType = "DECIMAL";
            }
            else if (DotNetDataType.FullName == "System.String")
            {
                // A ColumnSize of 0 gives TEXT, and any other size, e.g. 50, gives NVARCHAR(50).
                // SQLite gives both text affinity and does not enforce the length.
                if (length == 0)
                {
                    SqlDataType = "TEXT";
                }
                else
                {
                    SqlDataType = "NVARCHAR(" + length.ToString() + ")";
                }

            }
            else if (DotNetDataType.FullName == "System.Byte[]")
            {
                SqlDataType = "BLOB";
            }
            else if (DotNetDataType.FullName == "System.Guid")
            {
                SqlDataType = "GUID";
            }
            else if (DotNetDataType.FullName == "System.Boolean")
            {
                SqlDataType = "BOOLEAN";
            }

            return SqlDataType;

        }
        /// <summary>
        /// Adds a Column to a table which already exists
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="FieldDefinition"></param>
        public override bool AddColumn(string TableName, TableFieldDefinitionStruct FieldDefinition)
        {
            bool bRet = true;

            // For a nullable String of size 20 on table T, this builds "ALTER TABLE T ADD COLUMN
            // [Name] NVARCHAR(20) NULL ". AUTOINCREMENT is added only here, not in
            // GetSQLTableCreate.
            string AlterTable = "ALTER TABLE " + TableName 
                                + " ADD COLUMN [" + FieldDefinition.ColumnName + "] "
                                + GetSqlDataType(FieldDefinition.DataTypeDotNet, FieldDefinition.ColumnSize)
                                + (  (FieldDefinition.IsUnique && !FieldDefinition.IsPrimaryKey) ? "UNIQUE " : "" )
                                + (  (FieldDefinition.AllowDBNull && !FieldDefinition.IsPrimaryKey) ? " NULL " : " NOT NULL " )
                                + ( (FieldDefinition.IsPrimaryKey) ? "PRIMARY KEY " : "" )
                                + ( ( FieldDefinition.IsAutoIncrement ) ? "AUTOINCREMENT " : "" );

            try
            {
                // Runs on _ReadCon like CreateTable. If SQLite rejects the column definition, the
                // error is traced and the method returns false.
                _ReadCon.Open();
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = _ReadCon;
                    cmd.CommandText = AlterTable;
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                _ReadCon.Close();
            }
            return bRet;
        }

        public override void AddIndex(string TableName, string columnNames, bool unique)
        {
            string indexName = string.Empty;
            // Splitting "A, B" gives "A" and " B". Joining with "_" and removing spaces gives the
            // index name "A_B".
            string[] columns = columnNames.Split(new char[] { ',' });

            indexName = string.Join("_", columns).Replace(" ", "");

            // For "A, B" on table T with unique set, this runs "CREATE UNIQUE INDEX IF NOT EXISTS
            // A_B_idx ON [T] (A, B)". The column text is passed through as given, and an existing
            // index of that name makes the statement a no-op.
            string sCommand = string.Format("CREATE {3} INDEX IF NOT EXISTS {0}_idx ON [{1}] ({2})", indexName, TableName, columnNames, (unique ? "UNIQUE" : ""));

            ExecuteSQLStatement(sCommand);
        }

        /// <summary>
        /// checkes whether a Table with the given name is existing
        /// </summary>
        /// <param name="TableName"></param>
        public override bool TableExists(string TableName)
        {
            bool bRet = false;

            int count = 0;

            try
            {
                _ReadCon.Open();
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    // sqlite_master has one row per schema object. Filtering on type 'table' means
                    // a view or index with the same name does not count. The = comparison is
                    // case-sensitive, so the name must match the stored spelling exactly.
                    cmd.CommandText = "SELECT Count(*) FROM sqlite_master WHERE type = 'table' AND name = @TableName ";
                    cmd.Parameters.AddWithValue("@TableName", TableName);
                    cmd.Connection = _ReadCon;
                    // Errors are traced and read as false, so a failed open looks the same as a
                    // missing table.
                    count = Convert.ToInt32(cmd.ExecuteScalar());
                }
                if (count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                _ReadCon.Close();
            }
            return bRet;
        }


        /// <summary>
        /// checks whether the database file is existing
        /// </summary>
        /// <param name="DatabaseName">FullPath of the Database-File</param>
        public override bool DatabaseExists(string DatabaseName)
        {
            return File.Exists(DatabaseName);
        }

        public string GetInsertSqlString(string TableName, string[] Columns)
        {
            StringBuilder SqlColumns = new StringBuilder();
            StringBuilder ValuesColumns = new StringBuilder();

            SqlColumns.Append("(");
            ValuesColumns.Append("VALUES(");
            // For table T with columns ID and Name, this gives "INSERT INTO [T] (ID, Name)
            // VALUES(@ID, @Name)". Each column name is used both unbracketed and as a parameter
            // name, so it must be valid as both.
            for (int i = 0; i < Columns.GetLength(0); i++)
            {
                SqlColumns.Append(Columns[i]);
                ValuesColumns.AppendFormat("@{0}", Columns[i]);
                
                if (i < Columns.GetLength(0) - 1)
                {
                    SqlColumns.Append(", ");
                    ValuesColumns.Append(", ");
                }
            }
            SqlColumns.Append(")");
            ValuesColumns.Append(")");
            return String.Format("INSERT INTO [{0}] {1} {2}", TableName, SqlColumns, ValuesColumns);
        }

        /// <summary>
        /// Inserts a Row in the table specified with the "TableName" parameter.
        /// </summary>
        /// <param name="TableName">The table's name to insert the row to</param>
        /// <param name="Columns">A string list of the column names in which to insert</param>
        /// <param name="Values">An object list with the values to be insertet</param>
        public override bool InsertRow( string TableName, 
                                        string[] Columns, 
                                        object[] Values )
        {
            bool bRet = true;

            try
            {
                _WriteCon.Open();
                using (SQLiteCommand InsertCommand = new SQLiteCommand())
                {

                    InsertCommand.CommandText = GetInsertSqlString(TableName, Columns);

                    // Values is read by column position, so it needs at least Columns.Length
                    // entries. A shorter array throws, which is caught and returns false; extra
                    // values are ignored.
                    for (int i = 0; i < Columns.GetLength(0); i++)
                        InsertCommand.Parameters.AddWithValue( "@" + Columns[i], Values[i] );

                    InsertCommand.Connection = _WriteCon;
                    InsertCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
               _WriteCon.Close();
            }
            return bRet;
        }

        public override long InsertRowAndReturnRowId(string TableName, string[] Columns, object[] Values)
        {
            long RowId = 0;

            // Closes first in case an earlier call left _WriteCon open; calling Open on an open
            // connection would throw.
            if (_WriteCon.State == ConnectionState.Open)
                    _WriteCon.Close();

            _WriteCon.Open();

            // Exceptions are not caught here. Disposing the uncommitted transaction rolls it back,
            // and the exception reaches the caller.
            using (SQLiteTransaction Transaction = _WriteCon.BeginTransaction())
            {
                using (SQLiteCommand Command = new SQLiteCommand())
                {
                    Command.CommandText = GetInsertSqlString(TableName, Columns);
                    Command.Connection = _WriteCon;

                    for (int i = 0; i < Columns.GetLength(0); i++)
                        Command.Parameters.AddWithValue("@" + Columns[i], Values[i]);

                    Command.ExecuteNonQuery();
                }

                // last_insert_rowid() is per connection, so it must run on _WriteCon after the
                // insert. Selecting it FROM the table yields the same value once per row, and
                // ExecuteScalar takes the first one.
                string SqlString = string.Format("SELECT last_insert_rowid() FROM [{0}]", TableName);
                using (SQLiteCommand SqlCommand = new SQLiteCommand(SqlString, _WriteCon))
                {
                    RowId = (long)SqlCommand.ExecuteScalar();
                }

                Transaction.Commit();
            }

            _WriteCon.Close();

            return RowId;
        }


        /// <summary>
        /// Inserts a Row in the table specified with the "TableName" parameter.
        /// Values are taken from an already filled DBInsertList container and are inserted in the database.
        /// </summary>
        /// <param name="TableName">The table's name to insert the row to</param>
        /// <param name="al">A list of rows to be insertet in the table.</param>
        public override bool InsertRowsIntoTable(string TableName, DBInsertList al)
        {
            bool bRet = true;
            try
            {
                // Fills the whole existing table into a DataSet only to get its schema and a
                // generated insert command, so the cost grows with the table's row count. Fill and
                // Update open and close _ReadCon themselves.
                SQLiteDataAdapter adb = new SQLiteDataAdapter(String.Format("SELECT * FROM [{0}]", TableName), _ReadCon);
                SQLiteCommandBuilder insertCommand = new SQLiteCommandBuilder(adb);
                adb.InsertCommand = insertCommand.GetInsertCommand();
                DataSet DataSet = new DataSet();
                adb.Fill(DataSet, TableName);

                DataTable RecordSet = DataSet.Tables[TableName];

                for (int i = 0; i < al.Count; i++)
                {
                    DataRow Row = RecordSet.NewRow();
                    // ItemArray assigns values by position, so each entry of al must be an
                    // object[] in the table's column order. An array longer than the column count,
                    // or a value that cannot convert, throws and the method returns false.
                    Row.ItemArray = (object[])al[i];
                    RecordSet.Rows.Add(Row);
                }
                // Update runs the insert once per added row without a transaction. If a later row
                // fails, the rows written before it stay in the table.
                adb.Update(DataSet, TableName);
            }
            catch (Exception ex)
            {
                bRet = false;
                SimpleTrace.Error(ex.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// The insert runs once per row, all in one transaction, so either all rows commit or none
        /// do. Errors are traced and rethrown to the caller.
        /// </summary>
        public override void InsertRowsIntoTableTransaction(string TableName, string[] Columns, DBInsertList al)
        {
            // A null _WriteCon returns quietly here, where most other methods would throw.
            if (_WriteCon == null)
                return;

            try
            {

                if (_WriteCon.State == ConnectionState.Open)
                    _WriteCon.Close();

                _WriteCon.Open();
                using (SQLiteTransaction Transaction = _WriteCon.BeginTransaction())
                {
                    using (SQLiteCommand InsertCommand = new SQLiteCommand(GetInsertSqlString(TableName, Columns), _WriteCon, Transaction))
                    {
                        // Each element of al is cast to object[] and must hold at least
                        // Columns.Length values in the same order as Columns.
                        foreach (object[] row in al)
                        {
                            for (int i = 0; i < Columns.Length; i++)
                                InsertCommand.Parameters.AddWithValue("@" + Columns[i], row[i]);

                            InsertCommand.ExecuteNonQuery();
                        }
                    }
                    Transaction.Commit();

                }
            }
            catch (Exception Exc)
            {
                SimpleTrace.Error(Exc.ToString());
                throw;
            }
            finally
            {
                if (_WriteCon != null)
                    _WriteCon.Close();
            }
        }

        public override bool DeleteAndInsertRowsIntoTableTransaction(string TableName, string[] Columns, DBInsertList al, string ChannelName = null,bool bDisplay = false)
        {
            // The delete and all inserts share one transaction, so they commit together. Any
            // failure inside rolls all of it back and returns false.
            bool bRet = true;
            try
            {
                if (_WriteCon.State == ConnectionState.Open)
                    _WriteCon.Close();

                _WriteCon.Open();
                using (SQLiteTransaction Transaction = _WriteCon.BeginTransaction())
                {
                    try
                    {
                        string DeleteString = string.Empty;

                        // With a ChannelName, only rows whose DisplayName (bDisplay true) or
                        // ChannelName column equals it are deleted. A null or empty ChannelName
                        // clears the whole table before the inserts.
                        if (!string.IsNullOrEmpty(ChannelName))
                        {
                            if (bDisplay)
                                DeleteString = "Delete from [" + TableName + "] where DisplayName = @ChannelName";
                            else
                                DeleteString = "Delete from [" + TableName + "] where ChannelName = @ChannelName";
                        }
                        else
                        {
                            DeleteString = "Delete from [" + TableName + "]";
                        }
                        using (SQLiteCommand DeleteCommand = new SQLiteCommand(DeleteString, _WriteCon, Transaction))
                        {
                            if (!string.IsNullOrEmpty(ChannelName))
                                DeleteCommand.Parameters.AddWithValue("@ChannelName", ChannelName);

                            DeleteCommand.ExecuteNonQuery();
                        }

                        using (SQLiteCommand InsertCommand = new SQLiteCommand(GetInsertSqlString(TableName, Columns), _WriteCon, Transaction))
                        {
                            foreach (object[] row in al)
                            {
                                for (int i = 0; i < Columns.Length; i++)
                                    InsertCommand.Parameters.AddWithValue("@" + Columns[i], row[i]);

                                InsertCommand.ExecuteNonQuery();
                            }
                        }
                     
                        Transaction.Commit();
                    }
                    catch( Exception ex )
                    {
                        // Failures inside the transaction go to DebugError and are rolled back.
                        // Failures opening the connection or starting the transaction reach the
                        // outer catch and go to Error.
                        SimpleTrace.DebugError(ex.ToString());
                        Transaction.Rollback();
                        bRet = false;
                    }
                }
            }
            catch (Exception Exc)
            {
                SimpleTrace.Error(Exc.ToString());
                bRet = false;
            }
            finally
            {
                if (_WriteCon != null)
                    _WriteCon.Close();
            }

            return bRet;
        }

        

        public override void DeleteRow(string TableName, string WhereCondition)
        {
            // WhereCondition is inserted as raw SQL text, e.g. "ID=5" gives "DELETE FROM [T] WHERE
            // ID=5". Nothing is caught, so errors reach the caller.
            _WriteCon.Open();
            int nDeletedRows = 0;
            using ( SQLiteCommand DeleteCommand = new SQLiteCommand(string.Format("DELETE FROM [{0}] WHERE {1}", TableName, WhereCondition), _WriteCon))
            {
                nDeletedRows = DeleteCommand.ExecuteNonQuery();
            }

            _WriteCon.Close();

            // VACUUM runs only when rows were removed, rebuilding the file to free their space.
            // _WriteCon must already be closed because CleanUpDb opens it again.
            if( nDeletedRows > 0 )
                CleanUpDb();
        }

        public override void CleanUpDb()
        {
            // VACUUM rewrites the whole database file, so its cost grows with the file size.
            // Failures here are only traced.
            try 
	        {	        
                _WriteCon.Open();
                using (SQLiteCommand Command = _WriteCon.CreateCommand())
                {
                    Command.CommandText = "vacuum";
                    Command.ExecuteNonQuery();
                }
                _WriteCon.Close();
	        }
	        catch (Exception ex)
	        {
                SimpleTrace.Error(ex.ToString());
	        }
        }

        public override void UpdateRow(  string TableName,
                                List< KeyValuePair<string,object> > ColumnValueList,
								string WhereCondition
			)

        {
            // maybe there is a problem with the column names as they are taken directly from the given parameters
            string sColumnAndValues = null;
            try
            {
                _WriteCon.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(_WriteCon))
                {
                    // Each key becomes both a column name and a parameter name. For example, keys
                    // Value and Name give "Value=@Value,Name=@Name," before the last comma is cut.
                    foreach (KeyValuePair<string, object> Pair in ColumnValueList)
                    {
                        sColumnAndValues += String.Format("{0}=@{0},", Pair.Key);
                        cmd.Parameters.AddWithValue("@" + Pair.Key, Pair.Value);
                    }

                    // An empty ColumnValueList leaves sColumnAndValues null, so Remove throws. The
                    // catch traces this, and nothing is updated.
                    sColumnAndValues = sColumnAndValues.Remove(sColumnAndValues.Length - 1);

                    // With no WhereCondition, every row in the table is updated. Otherwise the
                    // condition goes in as raw SQL text.
                    if( String.IsNullOrEmpty(WhereCondition) )
                        cmd.CommandText = String.Format("UPDATE [{0}] SET {1}", TableName, sColumnAndValues);
                    else
                        cmd.CommandText = String.Format("UPDATE [{0}] SET {1} WHERE {2}", TableName, sColumnAndValues, WhereCondition);

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                _WriteCon.Close();
            }
        }

        public override int UpdateRowEx(  string TableName,
                                List< KeyValuePair<string,object> > ColumnValueList,
								string WhereCondition
			)

        {
            // Builds the same statement as UpdateRow but returns the number of rows changed. A
            // result of 0 means either that no row matched or that an error was traced, and
            // SetValue and SetRawValue treat 0 as failure.
            int iRet = 0;
            // maybe there is a problem with the column names as they are taken directly from the given parameters
            string sColumnAndValues = null;
            try
            {
                _WriteCon.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(_WriteCon))
                {
                    foreach (KeyValuePair<string, object> Pair in ColumnValueList)
                    {
                        sColumnAndValues += String.Format("{0}=@{0},", Pair.Key);
                        cmd.Parameters.AddWithValue("@" + Pair.Key, Pair.Value);
                    }

                    sColumnAndValues = sColumnAndValues.Remove(sColumnAndValues.Length - 1);

                    if (String.IsNullOrEmpty(WhereCondition))
                        cmd.CommandText = String.Format("UPDATE [{0}] SET {1}", TableName, sColumnAndValues);
                    else
                        cmd.CommandText = String.Format("UPDATE [{0}] SET {1} WHERE {2}", TableName, sColumnAndValues, WhereCondition);

                    iRet = cmd.ExecuteNonQuery();
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                _WriteCon.Close();
            }

            return iRet;
        }


        /// <summary>
        /// Queries all rows of the table
        /// </summary>
        /// <param name="TableName">Name of the table to be queried</param>
        public override void GetAllRowsFromTable(string TableName, DBQueryList ResultList)
        {
            // Appends to the caller's ResultList instead of making a new one. Each row is added as
            // an object[] in table column order, with DBNull for NULL columns.
            string sql = string.Format("SELECT * FROM [{0}]", TableName);
            try
            {
                _ReadCon.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, _ReadCon))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            object[] values = new object[reader.FieldCount];
                            reader.GetValues(values);
                            ResultList.Add(values);                           
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if( _ReadCon != null )
                    _ReadCon.Close();
            }
        }

        public override DBQueryList GetRowsFromTable(string TableName, string Condition, List<string> Columns = null)
        {
            // The list is created inside the try. After a query error the caller gets the rows
            // read before the failure, which may be none. Null comes back only if constructing the
            // list itself throws.
            DBQueryList ResultList = null;
            string sql = string.Empty;
            // Null Columns selects *. Otherwise GetColumnListString joins the names, and because
            // that runs outside the try, an empty list throws to the caller.
            if (Columns == null)
            {
                sql = (string.IsNullOrEmpty(Condition))
                                        ? "SELECT * FROM [" + TableName + "]"
                                        : "SELECT * FROM [" + TableName + "] WHERE " + Condition;
            }
            else
            {                
                sql = (string.IsNullOrEmpty(Condition))
                                        ? "SELECT " + GetColumnListString(Columns) + " FROM [" + TableName + "]"
                                        : "SELECT " + GetColumnListString(Columns) + " FROM [" + TableName + "] WHERE " + Condition;
            }

            try
            {
                ResultList = new DBQueryList();
                
                _ReadCon.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, _ReadCon))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            object[] values = new object[reader.FieldCount];
                            reader.GetValues(values);
                            ResultList.Add(values);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                _ReadCon.Close();
            }
            return ResultList;
        }

        public override DataTable QuerySqlStatement(string sSQL)
        {
            // Runs any SQL text on _ReadCon. On error it traces and returns null, so callers such
            // as GetValue must cope with a null table.
            DataTable dataTable = null;
            try
            {
                _ReadCon.Open();
                using (SQLiteCommand command = new SQLiteCommand(sSQL, _ReadCon))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        dataTable = new DataTable();
                        // Load takes its columns from the reader, so column names follow the
                        // SELECT list. A statement that returns no rows gives an empty table.
                        dataTable.Load(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (_ReadCon != null)
                    _ReadCon.Close();
            }
            return dataTable;
        }

        public override DataTable QueryWithAdapter(string SQL)
        {
            DataTable dataTable = null;
            DataSet dataSet = new DataSet();
            try
            {
                // Closes first in case the connection was left open, so Open does not throw.
                if (_ReadCon.State == ConnectionState.Open)
                    _ReadCon.Close();
                
                _ReadCon.Open();
                using (SQLiteCommand command = new SQLiteCommand(SQL, _ReadCon))
                {
                    using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                    {
                        adapter.Fill(dataSet);
                        // Copy keeps the table usable after the DataSet is reset and disposed in
                        // the finally. A statement with no result set adds no table, so Tables[0]
                        // throws and the method traces and returns null.
                        dataTable = dataSet.Tables[0].Copy();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (_ReadCon != null)
                    _ReadCon.Close();

                if( dataSet != null )
                {
                    dataSet.Reset();
                    dataSet.Dispose();
                }
            }
            return dataTable;
        }

        public override DBQueryList QueryWithAdapter(string TableName, string SQL)
        {
            // Rows come from the first result table of SQL, each as an ItemArray object[]. After
            // an error, the list holds the rows added before it failed.
            DBQueryList Queries = new DBQueryList();
            DataSet dataSet = new DataSet();
            try
            {
                if (_ReadCon.State == ConnectionState.Open)
                    _ReadCon.Close();
                
                _ReadCon.Open();
                using (SQLiteCommand command = new SQLiteCommand(SQL, _ReadCon))
                {
                    using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                    {
                        adapter.Fill(dataSet);
                        for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                        {
                            Queries.Add(dataSet.Tables[0].Rows[i].ItemArray);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (_ReadCon != null)
                    _ReadCon.Close();

                if (dataSet != null)
                {
                    dataSet.Reset();
                    dataSet.Dispose();
                }
            }
            return Queries;
        }

        public override DBQueryList GetRowsFromTableWithAdapter(string TableName, string Condition)
        {
            DBQueryList Queries = new DBQueryList();
            DataSet dataSet = new DataSet();

            string sql = string.IsNullOrEmpty(Condition)
                         ? string.Format("SELECT * FROM [{0}]", TableName)
                         : string.Format("SELECT * FROM [{0}] WHERE {1}", TableName, Condition);

            // Nothing is caught here, so query errors reach the caller.
            _ReadCon.Open();
            using (SQLiteCommand command = new SQLiteCommand(sql, _ReadCon))
            {
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                {
                    adapter.Fill(dataSet);
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        Queries.Add(dataSet.Tables[0].Rows[i].ItemArray);
                    }
                }
            }
            _ReadCon.Close();

            return Queries;
        }

        public override int ExecuteSQLStatement(string sSQL)
        {
            int iRet = 0;

            try
            {
                if (_WriteCon.State == ConnectionState.Open)
                    _WriteCon.Close();
                
                _WriteCon.Open();
                using (SQLiteCommand command = new SQLiteCommand(sSQL, _WriteCon))
                {
                    // Errors are traced and not rethrown, so callers such as AddIndex cannot tell
                    // a failed statement from one that succeeded.
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (_WriteCon != null)
                    _WriteCon.Close();
            }

            return iRet;
        }

        public override TableFieldDefinitionStruct SetFieldDefinition( string ColumnName,
                                                            int ColumnSize,
                                                            Type DataTypeDotNet,
                                                            bool IsUnique = false,
                                                            bool IsPrimaryKey = false,
                                                            bool AllowDBNull = true,
                                                            bool IsAutoIncrement = false
                                                           )
        {
            // Only fills a TableFieldDefinitionStruct for CreateTable and AddColumn. With the
            // defaults, the column is nullable, not unique, not a key and not auto-increment.
            TableFieldDefinitionStruct Definition = new TableFieldDefinitionStruct();

            Definition.ColumnName = ColumnName;
            Definition.ColumnSize = ColumnSize;
            Definition.DataTypeDotNet = DataTypeDotNet;
            Definition.IsAutoIncrement = IsAutoIncrement;
            Definition.IsPrimaryKey = IsPrimaryKey;
            Definition.IsUnique = IsUnique;
            Definition.AllowDBNull = AllowDBNull;

            return Definition;
        }

        public override int GetRowCount(string TableName, string Condition)
        {
            int rows = 0;
            // Condition is raw SQL, e.g. "ID = 3 AND Name = 'x'" from SetValue. Nothing is caught
            // here; SetValue and SetRawValue catch and trace the errors.
            string sql = (String.IsNullOrEmpty(Condition))
                         ? String.Format("SELECT COUNT(*) FROM [{0}]", TableName)
                         : String.Format("SELECT COUNT(*) FROM [{0}] WHERE {1}", TableName, Condition);

            _ReadCon.Open();
            using (SQLiteCommand command = new SQLiteCommand(sql, _ReadCon))
            {
                rows = Convert.ToInt32(command.ExecuteScalar());
            }
            _ReadCon.Close();

            return rows;
        }

        private XmlWriterSettings GetXmlWriterSettings()
        {
            // Omitting the declaration stores a bare root element. Indent puts line breaks and
            // spaces inside the stored string.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = Encoding.UTF8;
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.OmitXmlDeclaration = true;

            return settings;

        }

        private XmlReaderSettings GetReaderSettings()
        {
            // Skipping comments and whitespace lets MoveToContent land directly on the root
            // element of the stored XML.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;

            return settings;

        }

        private static string EscapeSqlString(string Value)
        {
            // Doubles single quotes so a name can sit inside a '...' literal, e.g. O'Neil becomes
            // O''Neil. A null name stays null, and String.Format then writes it as nothing.
            return Value == null ? null : Value.Replace("'", "''");
        }

        public override void SetRTValueList(string TableName,UInt32 AutoIncrementID,RTValuesList ValueList )
        {
            // Created once from _ConnectionString and reused. The RT helpers below only work while
            // this method holds it open.
            if ( _CounterConnection == null )
            {
                _CounterConnection = new SQLiteConnection(_ConnectionString);
            }
            _CounterConnection.Open();
            // SQLite transactions belong to the connection, so the helper commands run inside this
            // one even though they are not given it. A failure on any pair rolls back every pair
            // written in this call and is traced, not rethrown.
            SQLiteTransaction transaction = _CounterConnection.BeginTransaction();
            try
            {
                foreach (KeyValuePair<string, object> pair in ValueList)
                {
                    SetValueListItem(TableName, AutoIncrementID, pair.Key, pair.Value);
                }
                transaction.Commit();
            }
            catch (Exception exc)
            {
                transaction.Rollback();
                SimpleTrace.Error(exc.ToString());
            }
            finally
            {
                _CounterConnection.Close();
            }
        }

        private bool SetValueListItem(string TableName, UInt32 AutoIncrementID, string Key, Object Value)
        {
            bool bRet = true;
            // A null Value throws here inside the caller's try, which rolls back the whole list.
            Type type = Value.GetType();
            string assemblyName = string.Empty;
            object[] valueRow = null;
            string[] columns = new string[] { "ID", "Name", "Value","Type","AssemblyName" };

            string SerializedValue = GetValueToStore(Value);

            // Upsert keyed on ID and Name. ID 7 with key O'Neil gives the condition "ID = 7 AND
            // Name = 'O''Neil'". The count and the write share the caller's transaction, so no
            // other write on this connection can come between them.
            int rows = RTGetRowCount(TableName, string.Format("ID = {0} AND Name = '{1}'", AutoIncrementID, EscapeSqlString(Key)));
            if (rows > 0)
            {

                RTUpdateRow(TableName, new List<KeyValuePair<string, object>>() { new KeyValuePair<string, object>("Value", SerializedValue) },
                string.Format("ID = {0} AND Name = '{1}'", AutoIncrementID, EscapeSqlString(Key)));
            }
            else
            {
                // Type stores type.ToString(), the namespace-qualified name such as System.Int32.
                // AssemblyName is stored empty, and readers find the assembly by searching the
                // loaded ones.
                valueRow = new object[] { AutoIncrementID, Key, SerializedValue, type.ToString(), assemblyName };
                // insert row
                RTInsertRow(TableName,columns, valueRow);

            }
            return bRet;
        }


        private int RTUpdateRow(  string TableName,
                                List< KeyValuePair<string,object> > ColumnValueList,
								string WhereCondition)
        {
            int iRet = 0;

            StringBuilder SqlBuilder = new StringBuilder();

            string sColumnAndValues = null;

            // Like UpdateRowEx, but it does not open, close or catch. It relies on SetRTValueList
            // having opened _CounterConnection, and its errors reach that method's rollback.
            using (SQLiteCommand command = new SQLiteCommand(_CounterConnection))
            {
                foreach (KeyValuePair<string, object> Pair in ColumnValueList)
                {
                    sColumnAndValues += String.Format("{0}=@{0},", Pair.Key);
                    command.Parameters.AddWithValue("@" + Pair.Key, Pair.Value);
                }

                sColumnAndValues = sColumnAndValues.Remove(sColumnAndValues.Length - 1);

                command.CommandText = String.Format("UPDATE [{0}] SET {1} WHERE {2}", TableName, sColumnAndValues, WhereCondition);

                iRet = command.ExecuteNonQuery();
            }

            return iRet;
        }

        private int RTInsertRow( string TableName,
                                 string[] Columns,
                                 object[] Values )
        {
            int RowsAffected = 0;
 
            // Runs the same insert text that InsertRow uses, but on _CounterConnection, and lets
            // errors reach SetRTValueList's rollback.
            using (SQLiteCommand InsertCommand = new SQLiteCommand(GetInsertSqlString(TableName, Columns), _CounterConnection))
            {
                for (int i = 0; i < Columns.GetLength(0); i++)
                    InsertCommand.Parameters.AddWithValue("@" + Columns[i], Values[i]);

                RowsAffected = InsertCommand.ExecuteNonQuery();
            }
            
            return RowsAffected;
        }

        private int RTGetRowCount(string Tablename, string Condition)
        {
            int iRowCount = 0;
            string sql = null;
            sql = (string.IsNullOrEmpty(Condition))
                  ? string.Format("SELECT COUNT(*) FROM [{0}]", Tablename)
                  : string.Format("SELECT COUNT(*) FROM [{0}] WHERE {1}", Tablename, Condition);
            // The count runs on _CounterConnection, so it sees rows this transaction has written
            // but not yet committed.
            using (SQLiteCommand command = new SQLiteCommand(sql, _CounterConnection))
            {
                iRowCount = Convert.ToInt32(command.ExecuteScalar());
            }
            return iRowCount;
        }


        public override void SetNetValue(string TableName, UInt32 NetID, object Value)
        {
            // Inserts a new row on every call, with no check for an existing NetID. SetNetValues
            // clears the table before calling it.
            bool bRet = true;
            // A null Value throws at GetType before the try and reaches the caller; SetNetValues
            // skips null values.
            Type type = Value.GetType();
            string assemblyName = string.Empty;
            try
            {
                string[] columns = new string[] { "NetID", "Value", "Type", "AssemblyName" };

                string SerializedValue = GetValueToStore(Value);

                object[] valueRow = new object[] { NetID, SerializedValue, type.ToString(), assemblyName };
                // InsertRow traces its own failures and returns false, so nothing reaches this
                // catch from the insert.
                InsertRow(TableName, columns, valueRow);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Upsert keyed on ID and Name, built on GetRowCount, UpdateRowEx and InsertRow, each with
        /// its own open and close, so the count and the write are not atomic. An update that
        /// fails or changes no row gives false. A null Value throws at GetType
        /// before the try.
        /// </summary>
        public override bool SetValue(string TableName, UInt32 ID, string Name, object Value)
        {
            bool bRet = true;
            Type type = Value.GetType();
            string assemblyName = string.Empty;
            try
            {
                object[] valueRow = null;
                string[] columns = new string[] { "ID", "Name", "Value","Type","AssemblyName" };

                string SerializedValue = GetValueToStore(Value);

                int rows = GetRowCount(TableName, string.Format("ID = {0} AND Name = '{1}'", ID, EscapeSqlString(Name)));
                if (rows > 0)
                {

                    if (UpdateRowEx(TableName, new List<KeyValuePair<string, object>>() { new KeyValuePair<string, object>("Value", SerializedValue) },
                    string.Format("ID = {0} AND Name = '{1}'", ID, EscapeSqlString(Name))) == 0)
                        bRet = false;
                }
                else
                {
                    // The runtime type of Value is recorded, e.g. System.Int32 for 5, with an
                    // empty AssemblyName.
                    valueRow = new object[] { ID, Name, SerializedValue, type.ToString(), assemblyName };
                    // insert row
                    InsertRow(TableName, columns, valueRow);

                }
            }
            catch (Exception ex)
            {
                bRet = false;
                SimpleTrace.Error(ex.ToString());
            }
            return bRet;
        }

        public override void SetValueWithType(string TableName, UInt32 ID, string Name, object Value, string type)
        {
            try
            {
                object[] valueRow = null;
                string[] columns = new string[] { "ID", "Name", "Value", "Type", "AssemblyName" };

                // Stores Value as given, with no serialization and no check for an existing row. A
                // second call with the same ID and Name adds another row unless a table constraint
                // rejects it; InsertRow then traces the error and returns false.
                valueRow = new object[] { ID, Name, Value, type,""};
                // insert row
                InsertRow(TableName, columns, valueRow);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        public override bool SetRawValue(string TableName, UInt32 ID, string Name, string sType, string sAssemblyName, string Value)
        {
            // Same upsert as SetValue, but the caller supplies the Value text and the Type and
            // AssemblyName strings. Those two are written only on insert; an update changes only
            // Value.
            bool bRet = true;
            try
            {
                object[] valueRow = null;
                string[] columns = new string[] { "ID", "Name", "Value", "Type", "AssemblyName" };

                int rows = GetRowCount(TableName, string.Format("ID = {0} AND Name = '{1}'", ID, EscapeSqlString(Name)));
                if (rows > 0)
                {

                    if (UpdateRowEx(TableName, new List<KeyValuePair<string, object>>() { new KeyValuePair<string, object>("Value", Value) },
                    string.Format("ID = {0} AND Name = '{1}'", ID, EscapeSqlString(Name))) == 0)
                        bRet = false;
                }
                else
                {
                    valueRow = new object[] { ID, Name, Value, sType, sAssemblyName };
                    // insert row
                    InsertRow(TableName, columns, valueRow);

                }
            }
            catch (Exception ex)
            {
                bRet = false;
                SimpleTrace.Error(ex.ToString());
            }
            return bRet;
        }

        private string GetValueToStore( object Value )
        {
            string SerializedValue = null;
            Type type = Value.GetType();
            // Reference types, including string, are XML-serialized, e.g. "abc" becomes
            // "<string>abc</string>". Value types use ToString under the current culture, e.g. 3.5
            // is stored as "3.5" or "3,5" depending on culture.
            if (type.IsValueType == false)
            {
                // get a StringWriter so we can read the string
                StringBuilder buffer = new StringBuilder();

                // The serializer for each type comes from XmlSerializerProvider.Singleton instead
                // of being built on every call.
                XmlSerializer ser = Sydefen.Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(type);
                XmlWriter xmlWriter = XmlWriter.Create(buffer, GetXmlWriterSettings()) ;

                ser.Serialize(xmlWriter, Value);
                SerializedValue = buffer.ToString();
            }
            else
            {
                SerializedValue = Value.ToString();
            }
            return SerializedValue;
        }

        public Type GetTypeFromString( string type )
        {
            Type t = null;
            string longname = null;
            string assemblyname = null;

            // Type.GetType with a name that has no assembly part searches only the calling
            // assembly and the core library. Otherwise AssemblyFunctions splits the name and looks
            // in the assembly it names.
            t = Type.GetType(type);
            if( t == null )
            {
                AssemblyFunctions.GetTypeAndNamespace(type, ref longname, ref assemblyname);
                t = AssemblyFunctions.GetTypeFromAssembly(longname, longname, assemblyname);
            }

            return t;

        }

        public Object DeserializeStoreDataValue(Object Value, Type type, String assemblyName)
        {
            Object DeserializedValue = null;

            MemoryStream stream = null;
            XmlReader reader = null;

            try
            {
                // A null type returns null without a trace, which is what GetValue passes on when
                // the stored type name cannot be resolved.
                if( type != null )
                {
                    if (type.IsValueType == false)
                    {
                        Byte[] serializedObject = System.Text.Encoding.Unicode.GetBytes((string)Value);

                        stream = new MemoryStream(serializedObject);

                        reader = XmlReader.Create(stream, GetReaderSettings());
                        reader.MoveToContent(); // point to datacontainer

                        XmlSerializer ser = Sydefen.Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(type);
                        DeserializedValue = ser.Deserialize(reader);
                    }
                    else
                    {
                        // convert back from string to base type
                        DeserializedValue = Value;
                        // Convert.ChangeType parses the stored text back under the current
                        // culture, e.g. "42" with System.Int32 gives 42. The target type must
                        // support IConvertible; otherwise the failure is traced and null is
                        // returned.
                        DeserializedValue = Convert.ChangeType(DeserializedValue, type);
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            return DeserializedValue;

        }


        public override object GetValue(string TableName, UInt32 ID, string Name)
        {
            Object GetedObjValue = null;

            Type type = null;

            string assemblyName = null;

            try
            {
                // For ID 7 and Name x, this selects "WHERE ID = 7 AND Name = 'x'". Only the first
                // matching row is decoded.
                string sqlCommand = String.Format("SELECT * FROM [{0}] WHERE ID = {1} AND Name = '{2}'", TableName, ID.ToString(), EscapeSqlString(Name) );
                DataTable resultList = QuerySqlStatement( sqlCommand );
                if (resultList.Rows.Count > 0)
                {
                    assemblyName = (string)resultList.Rows[0]["AssemblyName"];
                    string typename = (string)resultList.Rows[0]["Type"];

                    // Returns the full name of the first loaded assembly that contains the stored
                    // type, or the text "not found". The type is then looked up with that name
                    // appended after a comma.
                    string sAssName = GetAssemblyNameContainingType(typename);

                    type = Type.GetType(typename + "," + sAssName);

                    GetedObjValue = DeserializeStoreDataValue(resultList.Rows[0]["Value"], type, sAssName);
                }
            }
            catch (Exception ex)
            {
                GetedObjValue = null;
                SimpleTrace.Error(ex.ToString());
            }
            return GetedObjValue;
        }


        public override NetValueList GetNetValues(string TableName)
        {
            NetValueList rValuesList = new NetValueList();

            Type type = null;
            string assemblyName = null;
            Object Value = null;
            try
            {
                string sqlCommand = String.Format("SELECT * FROM [{0}]", TableName);
                DataTable resultList = QuerySqlStatement(sqlCommand);

                // Each row is decoded on its own. A row whose casts or NetID conversion throw is
                // traced and skipped, while a value that fails to deserialize comes back null and
                // is still added.
                foreach (DataRow row in resultList.Rows)
                {
                    try
                    {
                        assemblyName = (string)row["AssemblyName"];
                        string typename = (string)row["Type"];
                        string sAssName = GetAssemblyNameContainingType(typename);
                        type = Type.GetType(typename + "," + sAssName);

                        Value = DeserializeStoreDataValue(row["Value"], type, assemblyName);

                        rValuesList.Add(new KeyValuePair<uint,object>( Convert.ToUInt32( row["NetID"] ), Value ) );
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error( ex.ToString() );
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return rValuesList;
        }


        public override void SetNetValues(string TableName, NetValueList netValues)
        {
            // Clears the table first without a transaction, then inserts each non-null pair. If it
            // stops partway, only the pairs written so far remain, and an error from DeleteAllRows
            // reaches the caller before any insert.
            DeleteAllRows(TableName);
            foreach (KeyValuePair<uint, object> pair in netValues)
            {
                try
                {
                    if (pair.Value != null)
                    {
                        SetNetValue(TableName, pair.Key, pair.Value);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        public override IEnumerable GetValues(string TableName, UInt32 ID )
        {
            IEnumerable list = null;

            Type type = null;
            string assemblyName = null;
            Object Value = null;
            Hashtable returnHashtable = null;
            try
            {
                string sqlCommand = String.Format("SELECT * FROM [{0}] WHERE ID = {1}", TableName, ID.ToString());
                DataTable resultList = QuerySqlStatement(sqlCommand);

                returnHashtable = new Hashtable();
                // Rows go into a Hashtable keyed by the Name column. A duplicate Name makes Add
                // throw, and every error here is traced and rethrown.
                foreach (DataRow row in resultList.Rows)
                {
                    assemblyName = (string)row["AssemblyName"];
                    string typename = (string)row["Type"];
                    string sAssName = GetAssemblyNameContainingType(typename);
                    type = Type.GetType(typename + "," + sAssName);
                    Value = DeserializeStoreDataValue(row["Value"], type, assemblyName );
                    // Converts once more to the resolved type. A value that does not support
                    // IConvertible passes only if it already has exactly that type.
                    returnHashtable.Add( row["Name"], Convert.ChangeType(Value,type));
                }
                list = returnHashtable;
               
            }
            catch( Exception ex)
            {
                list = null;
                SimpleTrace.Error(ex.ToString());
                throw;
            }
            return list;
        }

        public override DataTable GetRawValues(string TableName, UInt32 ID)
        {
            DataTable returnTable = null;
            try
            {
                // Returns the matching rows with Value, Type and AssemblyName exactly as stored.
                // QuerySqlStatement traces its own errors and gives null instead of throwing.
                string sqlCommand = String.Format("SELECT * FROM [{0}] WHERE ID = {1}", TableName, ID.ToString());
                returnTable = QuerySqlStatement(sqlCommand);
            }
            catch (Exception ex)
            {
                returnTable = null;
                SimpleTrace.Error(ex.ToString());
                throw;
            }
            return returnTable;
        }



        /// <summary>
        /// Returns true once the delete has run; errors from DeleteRow reach the caller.
        /// </summary>
        public override bool RemoveStoreData(string TableName, UInt32 ID)
        {
            bool bRet = false;
            // ID is unsigned, so the condition is plain digits such as "ID=12". When rows are
            // removed, DeleteRow also runs VACUUM.
            DeleteRow(TableName, "ID=" + ID.ToString());
            bRet = true;
            return bRet;
        }

        public string GetAssemblyNameContainingType(string typeName)
        {
            // Searches only assemblies already loaded in the current AppDomain, in the order
            // GetAssemblies returns them, and the first match wins.
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly loadedAssembly in loadedAssemblies)
            {
                // throwOnError is false and ignoreCase is true, so "system.int32" also matches
                // System.Int32.
                Type type = loadedAssembly.GetType(typeName, false, true);
                if (type != null)
                {
                    return loadedAssembly.FullName;
                }
            }
            // Returns the text "not found" rather than null, and callers append it to the type
            // name as they do with a real assembly name.
            return "not found";
        }

        public override void DeleteAllRows(string TableName)
        {
            // Nothing is caught, so errors reach the caller. Unlike DeleteRow, no VACUUM follows.
            _WriteCon.Open();
            using (SQLiteCommand DeleteCommand = new SQLiteCommand(string.Format("DELETE FROM [{0}]", TableName), _WriteCon))
            {
                DeleteCommand.ExecuteNonQuery();
            }

            _WriteCon.Close();
        }

        public override void SetIndex(string TableName, string IndexName, List<string> ColumnList, bool IsUnique)
        {
            try
            {
                _WriteCon.Open();
                using (SQLiteCommand Command = _WriteCon.CreateCommand())
                {
                    // For IndexName ix with columns A and B, unique, this gives "CREATE UNIQUE
                    // INDEX [ix] ON [T]  (A,B)". There is no IF NOT EXISTS, so an existing index
                    // name fails and the error is only traced.
                    Command.CommandText = string.Format("CREATE {0} INDEX [{1}] ON [{2}]  ({3})",
                                            IsUnique ? "UNIQUE" : string.Empty, 
                                            IndexName, 
                                            TableName,
                                            GetColumnListString(ColumnList));
                    Command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if( _WriteCon != null)
                    _WriteCon.Close();
            }
        }
        
        private string GetColumnListString( List<string> ColumnList )
        {
            string ColumnString = string.Empty;

            foreach (string Column in ColumnList)
                ColumnString += Column + ",";

            // Joins the names with commas and cuts the last one, so A and B give "A,B". An empty
            // list has no comma, so Remove(-1) throws ArgumentOutOfRangeException.
            return ColumnString.Remove(ColumnString.LastIndexOf(','));
        }

        /// <summary>
        /// Returns the scalar as long. An error is traced and gives 0; a NULL scalar also gives
        /// 0.
        /// </summary>
        public override long GetAggregateValue(string SQL)
        {
            long iRet = 0;

            try
            {
                if (_ReadCon.State != ConnectionState.Open )
                    _ReadCon.Close();

                _ReadCon.Open();
                using (SQLiteCommand command = new SQLiteCommand( SQL, _ReadCon ))
                {
                    // Convert.ToInt64 rounds a REAL result to the nearest even integer, so an AVG
                    // of 2.5 gives 2 and 3.5 gives 4.
                    iRet = Convert.ToInt64(command.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                _ReadCon.Close();
            }

            return iRet;
        }

    }
}
