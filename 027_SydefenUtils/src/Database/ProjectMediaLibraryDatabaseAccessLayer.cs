/*
 * Stores media elements as rows of one table (ID, Hash, Value bytes, Type name, ReferenceCount)
 * and rebuilds them by creating the stored type by reflection from Sydefen.Utils.dll. Initialize
 * must run first: it picks the database name, opens the connection and creates the table if
 * needed, and Uninitialize drops the connection. The row with ID 0 is not a media element but a
 * counter whose ReferenceCount holds the highest ID handed out; GetMaxID creates it on demand and
 * the element queries exclude it with "ID <> 0". The buffers _Values, _ParameterMediaElement and
 * _ParameterMediaElement2 are reused across calls, so their contents carry over from one call to
 * the next.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Sydefen.Utils.Database {
    public class ProjectMediaLibraryDatabaseAccessLayer :
        Sydefen.Definitions.Database.IMediaDatabaseAccessLayer {

        #region private variables

        #region Database
        /// <summary>
        /// Set by Initialize and nulled by Uninitialize; every database method dereferences it, so
        /// calling them outside that window throws NullReferenceException.
        /// </summary>
        private IDatabaseAccess _DatabaseAccess;
        #endregion

        #region Project MediaLibraryTable Database definitions
        private const string _AssemblyName = "Sydefen.Utils";
        /// <summary>
        /// Assembly file from which QueryData and GetAllMediaElements2 instantiate media element
        /// types by their stored type name.
        /// </summary>
        private const string _Assembly = "Sydefen.Utils.dll";
        private const string _TableName = "MediaLibraryTable";

        private const string ID_FIELD_NAME = "ID";
        /// <summary>
        /// The *_INDEX values are positions in the object[] rows returned by GetRowsFromTable, so
        /// they must follow the order in which CreateMediaLibraryTable defines the fields.
        /// </summary>
        private const int ID_FIELD_INDEX = 0;

        private const string HASH_FIELD_NAME = "Hash";
        private const int HASH_FIELD_INDEX = 1;

        private const string VALUE_FIELD_NAME = "Value";
        private const int VALUE_FIELD_INDEX = 2;

        private const string TYPE_FIELD_NAME = "Type";
        private const int TYPE_FIELD_INDEX = 3;

        private const string REFERENCE_COUNT_FIELD_NAME = "ReferenceCount";
        private const int REFERENCE_COUNT_FIELD_INDEX = 4;
        #endregion

        #region Database Processing Variables
        private string _DatabaseName = " ";
        /// <summary>
        /// Reused insert buffer in field order ID, Hash, Value, Type, ReferenceCount; both
        /// AddNewMediaElement overloads and GetMaxID write into it, and slots not written keep
        /// their previous contents.
        /// </summary>
        private object[] _Values = { 1, 15, 15, "Type", 0 };
        /// <summary>
        /// Single-slot constructor argument array (the Value bytes) reused by the two-argument
        /// QueryData and GetAllMediaElements2.
        /// </summary>
        private object[] _ParameterMediaElement = { 1 };
        /// <summary>
        /// Three-slot constructor argument array (ID, Value bytes, path) reused by the
        /// three-argument QueryData and cleared after each row.
        /// </summary>
        private object[] _ParameterMediaElement2 = new object[3];
        #endregion

        #endregion

        #region public methods

        /// <summary>
        /// Builds the connection options: connection pooling, synchronous off and an in-memory
        /// journal. On a server console, failifmissing is False, so a missing database file does
        /// not fail the connection; outside the editor it is True, so the connection fails when the
        /// file is absent; in the editor no such entry is sent.
        /// </summary>
        private List<KeyValuePair<string, string>> ConnectionSettings(Definitions.DatabaseDef.DatabaseType dbt) {
            List<KeyValuePair<string, string>> sList = new List<KeyValuePair<string, string>>();

            sList.Add(new KeyValuePair<string, string>("pooling", "True"));
            sList.Add(new KeyValuePair<string, string>("synchronous", "Off"));
            sList.Add(new KeyValuePair<string, string>("journal mode", "Memory"));
            sList.Add(new KeyValuePair<string, string>("auto vaccuum", "True"));
            if (Definitions.AppFunctions.IsServerConsole()) {
                sList.Add(new KeyValuePair<string, string>("failifmissing", "False"));
            } else if (!Definitions.AppFunctions.IsEditor()) {
                sList.Add(new KeyValuePair<string, string>("failifmissing", "True"));
            }
            return sList;
        }

        /// <summary>
        /// For Access and SQLite types the full path is the database name; for any other type only
        /// the file name without extension is kept, e.g. "data/media.db" becomes "media". The order
        /// matters: the access object must exist and be connected before CreateMediaLibraryTable
        /// can check for the table.
        /// </summary>
        public void Initialize(string DatabasePathAndName,
            Definitions.DatabaseDef.DatabaseType DBType) {

            if ((DBType == Definitions.DatabaseDef.DatabaseType.ACCESS_2003) ||
                (DBType == Definitions.DatabaseDef.DatabaseType.ACCESS_2007) ||
                (DBType == Definitions.DatabaseDef.DatabaseType.SqliteDb) ) {
                _DatabaseName = DatabasePathAndName;
            } else {
                _DatabaseName = System.IO.Path.GetFileNameWithoutExtension(DatabasePathAndName);
            }
            _DatabaseAccess = DatabaseAccessCreator.CreateDatabaseAccess(DBType);
            _DatabaseAccess.InitializeConnectionToDatabase(_DatabaseName, ConnectionSettings(DBType));
            CreateMediaLibraryTable();
        }

        /// <summary>
        /// Does nothing when the table already exists, so Initialize can run against an existing
        /// database without touching its rows.
        /// </summary>
        private void CreateMediaLibraryTable() {
            if (!(_DatabaseAccess.TableExists(_TableName))) {
                Definitions.SimpleTrace.Verbose("Creating table ProjectMediaLibrary: " +
                    _TableName);

                // create table:
                List<Definitions.Database.TableFieldDefinitionStruct> TableFieldDefinitionList =
                    new List<Definitions.Database.TableFieldDefinitionStruct>();
                // Fields are added in the same order as the *_INDEX constants; reordering them
                // would misalign the reads in QueryData.
                TableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition(ID_FIELD_NAME, 0,
                    typeof(int), false, true, false, false));
                TableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition(HASH_FIELD_NAME, 0,
                    typeof(byte[]), false, false, false, false));
                TableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition(VALUE_FIELD_NAME, 0,
                    typeof(byte[]), false, false, false,false));
                TableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition(TYPE_FIELD_NAME, 50,
                    typeof(String), false, false, false, false));
                TableFieldDefinitionList.Add(_DatabaseAccess.SetFieldDefinition(REFERENCE_COUNT_FIELD_NAME, 0,
                    typeof(long), false, false, false, false));

                _DatabaseAccess.CreateTable(_TableName, TableFieldDefinitionList);
                TableFieldDefinitionList.Clear();
                TableFieldDefinitionList = null;
            }
        }

        public void Uninitialize() {
            if (_DatabaseAccess != null) {
                _DatabaseAccess.DisposeDatabaseConnection();
                _DatabaseAccess = null;
            }
        }

        /// <summary>
        /// Inserts the row, then moves the counter row to this element's ID when that ID is higher
        /// than the stored maximum, so adding an element with a lower ID keeps the maximum.
        /// </summary>
        public void AddNewMediaElement(Definitions.MediaManager.AMediaElement me) {
            _Values[0] = me.ID;
            _Values[1] = me.Hash;
            _Values[2] = me.GetValueAsByteArray();
            _Values[3] = me.GetType().ToString();
            _Values[4] = me.ReferenceCount;

            // This overload lets InsertRow exceptions propagate, unlike the overload below, which
            // logs them.
            bool Result = _DatabaseAccess.InsertRow(_TableName,
                new string[] {ID_FIELD_NAME, HASH_FIELD_NAME, VALUE_FIELD_NAME, TYPE_FIELD_NAME, REFERENCE_COUNT_FIELD_NAME },
                _Values);

            // GetMaxID runs after InsertRow because it may overwrite slots 0 and 4 of _Values to
            // insert the counter row.
            if (me.ID > GetMaxID()) {
                UpdateMaxIdValue(me.ID);
            }
        }

        /// <summary>
        /// Inserts exactly the given column values and logs any exception instead of throwing.
        /// Unlike the element overload, it never checks or moves the ID 0 counter.
        /// </summary>
        public void AddNewMediaElement(long id, byte[] hash, byte[] value, string type, long referenceCount = 0) {
            try {
                _Values[0] = id;
                _Values[1] = hash;
                _Values[2] = value;
                _Values[3] = type;
                _Values[4] = referenceCount;

                bool Result = _DatabaseAccess.InsertRow(_TableName,
                    new string[] {ID_FIELD_NAME, HASH_FIELD_NAME, VALUE_FIELD_NAME, TYPE_FIELD_NAME, REFERENCE_COUNT_FIELD_NAME },
                    _Values);

            } catch (Exception ex) {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }




        /// <summary>
        /// Returns the ReferenceCount of the ID 0 row. If no such row exists, it derives the
        /// maximum from MAX(ID), inserts the counter row and returns that value. Any exception is
        /// logged and 10000 is returned.
        /// </summary>
        public long GetMaxID() {
            long lID = 10000;
            try {

                System.Data.DataTable cTable = _DatabaseAccess.QuerySqlStatement(
                    "SELECT ReferenceCount FROM MediaLibraryTable WHERE Id = 0");
                if (cTable != null && cTable.Rows.Count > 0) {
                    var row = cTable.Rows[0];

                    // A counter row whose ReferenceCount is NULL leaves the default of 10000.
                    if (cTable.Rows.Count > 0 && !(cTable.Rows[0][0] is System.DBNull)) {
                        lID = Convert.ToInt64(cTable.Rows[0][0]);
                    }
                } else {
                    // Reached only when there is no counter row, so MAX(ID) covers element rows
                    // only; on an empty table MAX returns NULL and 10000 is used. Example: rows
                    // 10005 and 10012 give 10012, which is stored in the new ID 0 row and
                    // returned.
                    System.Data.DataTable cMaxIdTable = _DatabaseAccess.QuerySqlStatement(string.Format(
                        "Select MAX({0}) FROM {1}", ID_FIELD_NAME, _TableName));
                    long lTmpID = 10000;
                    if (cMaxIdTable.Rows.Count > 0 && !(cMaxIdTable.Rows[0][0] is System.DBNull)) {
                        lTmpID = Convert.ToInt64(cMaxIdTable.Rows[0][0]);
                    }

                    // Only ID and ReferenceCount are set here; Hash, Value and Type go in with
                    // whatever _Values holds from the last insert, or its initial contents.
                    _Values[0] = 0;
                    _Values[4] = lTmpID;

                    bool Result = _DatabaseAccess.InsertRow(_TableName,
                        new string[] {
                            ID_FIELD_NAME, HASH_FIELD_NAME, VALUE_FIELD_NAME,
                            TYPE_FIELD_NAME, REFERENCE_COUNT_FIELD_NAME },
                        _Values);
                    lID = lTmpID;
                }

            } catch (Exception ex) {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

            return lID;
        }

        /// <summary>
        /// Writes MaxId into ReferenceCount of the ID 0 row. If that row does not exist, the update
        /// matches nothing; errors are logged and not thrown.
        /// </summary>
        public void UpdateMaxIdValue(long MaxId) {
            try {
                List<KeyValuePair<string, object>> cKeyValueList = new List<KeyValuePair<string, object>>() {
                    new KeyValuePair<string, object>(REFERENCE_COUNT_FIELD_NAME, MaxId)
                };
 
                _DatabaseAccess.UpdateRow(_TableName, cKeyValueList, "ID = 0");
            } catch (Exception ex) {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Looks up the ID first and updates only when a row exists, so an unknown ID is silently
        /// ignored. Only the Value column is rewritten; Hash, Type and ReferenceCount stay as
        /// inserted.
        /// </summary>
        public void UpdateMediaElement(Definitions.MediaManager.AMediaElement me) {
            var b = _DatabaseAccess.QuerySqlStatement(
                string.Format("SELECT ID FROM {0} WHERE Id = {1}", _TableName, me.ID));

            if (b.Rows.Count > 0) {
                List<KeyValuePair<string, object>> cKeyValueList = new List<KeyValuePair<string, object>>() {
                    new KeyValuePair<string, object>(VALUE_FIELD_NAME, me.GetValueAsByteArray())
                };
 
                _DatabaseAccess.UpdateRow(_TableName, cKeyValueList, string.Format("ID = {0}", me.ID));
            }
        }


        /// <summary>
        /// Deletes by ID only. Passing 0 would remove the max-ID counter row, which GetMaxID then
        /// rebuilds from MAX(ID).
        /// </summary>
        public void RemoveMediaElement(long ID) {
            String sCondition = "ID = " + ID.ToString();
            _DatabaseAccess.DeleteRow(_TableName, sCondition);
        }

        /// <summary>
        /// searches and returns the media element with the ID "ID"
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Sydefen.Definitions.MediaManager.AMediaElement GetMediaElementOfID(long ID) {
            Sydefen.Definitions.MediaManager.AMediaElement me = null;
            string sCondition = "ID = " + ID.ToString();

            Sydefen.Definitions.Lists.MediaElementList tmpList = QueryData(_TableName, sCondition);
            // Returns null when no row matches and throws when several rows share the ID.
            if (tmpList.Count == 1) { //it should only be one item found!
                me = tmpList[0];
            } else if (tmpList.Count > 1) {
                throw new Exception("MediaLibrary Database: Similar entries with ID: " +
                    ID.ToString() + " found.");
            }
            return me;
        }

        /// <summary>
        /// searches and returns the media element with the ID "ID"
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Sydefen.Definitions.MediaManager.AMediaElement GetMediaElementOfID(long ID, string sSolutionTempPath) {
            Sydefen.Definitions.MediaManager.AMediaElement me = null;
            string sCondition = "ID = " + ID.ToString();

            Sydefen.Definitions.Lists.MediaElementList tmpList = QueryData(_TableName, sCondition, sSolutionTempPath);
            if (tmpList.Count == 1) { //it should only be one item found!
                me = tmpList[0];
            } else if (tmpList.Count > 1) {
                throw new Exception("MediaLibrary Database: Similar entries with ID: " +
                    ID.ToString() + " found.");
            }
            return me;
        }

        public Sydefen.Definitions.Lists.MediaElementList GetAllMediaElementsOfTheSameType(Type tp) {
            // Matches the Type column against tp.ToString(), the same full type name that
            // AddNewMediaElement stores. Single quotes are doubled so the name stays inside the
            // SQL literal, and ID 0 is excluded so the counter row is never returned.
            string sCondition = ID_FIELD_NAME + " <> 0 AND Type = '" + tp.ToString().Replace("'", "''") + "'";
            return QueryData(_TableName, sCondition);
        }

        public Sydefen.Definitions.Lists.MediaElementList GetAllMediaElements() {
            string sCondition = ID_FIELD_NAME + " <> 0";
            return QueryData(_TableName, sCondition);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Runs the condition against _TableName and turns each row into an element. The stored
        /// type name is instantiated from Sydefen.Utils.dll with the Value bytes as the only
        /// constructor argument, then ID and Hash are copied from the row. The (long) cast requires
        /// the provider to return ID as Int64; any other boxed type throws InvalidCastException.
        /// </summary>
        private Sydefen.Definitions.Lists.MediaElementList QueryData(string TableName,
            string Condition) {
            Sydefen.Definitions.Lists.MediaElementList cRelatedElementList = new Definitions.Lists.MediaElementList();
            Sydefen.Definitions.Lists.DBQueryList DBQueryList = _DatabaseAccess.GetRowsFromTable(_TableName,
                Condition, null);
            if (DBQueryList != null) {
                foreach (object[] rowValues in DBQueryList) {
                    String type = (String)rowValues[TYPE_FIELD_INDEX];
                    _ParameterMediaElement[0] = rowValues[VALUE_FIELD_INDEX];
                    Sydefen.Definitions.MediaManager.AMediaElement MediaElement =
                        (Sydefen.Definitions.MediaManager.AMediaElement)Sydefen.Utils.AssemblyTools.AssemblyFunctions
                        .GetInstanceFromAssembly(_Assembly, type, _ParameterMediaElement);
                    MediaElement.ID = (long)rowValues[ID_FIELD_INDEX];
                    MediaElement.Hash = (byte[])rowValues[HASH_FIELD_INDEX];

                    cRelatedElementList.Add(MediaElement);
                }
            }
            return cRelatedElementList;
        }

        /// <summary>
        /// Like the two-argument overload, but the constructor gets (ID, Value bytes, sPath).
        /// Afterwards the argument array and every row of the query result are nulled, so neither
        /// the buffer nor the query list keeps referencing the row values.
        /// </summary>
        public Sydefen.Definitions.Lists.MediaElementList QueryData(string TableName,
                                                                   string Condition,
                                                                   string sPath) {
            Sydefen.Definitions.Lists.MediaElementList cRelatedElementList = new Definitions.Lists.MediaElementList();
            Sydefen.Definitions.Lists.DBQueryList DBQueryList = _DatabaseAccess.GetRowsFromTable(_TableName,
                Condition, null);

            if (DBQueryList != null) {
                foreach (object[] rowValues in DBQueryList) {
                    String type = (String)rowValues[TYPE_FIELD_INDEX];
                    _ParameterMediaElement2[0] = (long)rowValues[ID_FIELD_INDEX];
                    _ParameterMediaElement2[1] = rowValues[VALUE_FIELD_INDEX];
                    _ParameterMediaElement2[2] = sPath;
                    Sydefen.Definitions.MediaManager.AMediaElement MediaElement =
                        (Sydefen.Definitions.MediaManager.AMediaElement)Sydefen.Utils.AssemblyTools.AssemblyFunctions
                        .GetInstanceFromAssembly(_Assembly, type, _ParameterMediaElement2);
                    MediaElement.ID = (long)rowValues[ID_FIELD_INDEX];
                    MediaElement.Hash = (byte[])rowValues[HASH_FIELD_INDEX];

                    cRelatedElementList.Add(MediaElement);

                    // Clearing the shared array after each row means no row's arguments can leak
                    // into the next construction.
                    for (int i = 0; i < _ParameterMediaElement2.GetLength(0); i++) {
                        _ParameterMediaElement2[i] = null;
                    }
                }

                for (int i = 0; i < DBQueryList.Count; i++) {
                    object[] row = (object[])DBQueryList[i];

                    for (int j = 0, count = row.GetLength(0); j < count; j++) {
                        row[j] = null;
                    }
                    row = null;
                }
            }
            return cRelatedElementList;
        }

        /// <summary>
        /// With BitmapCacheOption.None no in-memory copy is made and the image is served from the
        /// file. PreservePixelFormat keeps the file's own pixel format. The path must be absolute
        /// or the Uri constructor throws.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage GetBitmapImage(string sFile) {
            // BitmapImage.UriSource must be in a BeginInit/EndInit block
            System.Windows.Media.Imaging.BitmapImage logo = new System.Windows.Media.Imaging.BitmapImage();
            logo.BeginInit();

            logo.UriSource = new Uri(sFile, UriKind.Absolute);
            logo.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.None;
            logo.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat;

            logo.EndInit();

            return logo;
        }

        /// <summary>
        /// Wraps a BitmapImage loaded from the absolute file path in an ImageBrush, using default
        /// load options.
        /// </summary>
        private System.Windows.Media.ImageBrush GetBrush(string sFile) {
            System.Windows.Media.ImageBrush myImageBrush = new System.Windows.Media.ImageBrush();
            myImageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sFile, UriKind.Absolute));
            return myImageBrush;
        }

        /// <summary>
        /// Returns all non-counter elements keyed by their boxed long ID. Each is built with the
        /// (ID, Value bytes, sSolutionTempPath) constructor. Hashtable.Add throws ArgumentException
        /// if an ID appears twice in the result.
        /// </summary>
        public System.Collections.Hashtable GetAllMediaElements2(string sSolutionTempPath) {
            System.Collections.Hashtable hashList = new System.Collections.Hashtable();
            Sydefen.Definitions.Lists.DBQueryList DBQueryList = _DatabaseAccess.GetRowsFromTable(_TableName, "ID <> 0", null);

            if (DBQueryList != null) {
                foreach (object[] rowValues in DBQueryList) {
                    String type = (String)rowValues[TYPE_FIELD_INDEX];
                    _ParameterMediaElement[0] = rowValues[VALUE_FIELD_INDEX];
                    Sydefen.Definitions.MediaManager.AMediaElement MediaElement =
                        (Sydefen.Definitions.MediaManager.AMediaElement)Sydefen.Utils.AssemblyTools.AssemblyFunctions
                        .GetInstanceFromAssembly(_Assembly, type, new object[] { (long)rowValues[ID_FIELD_INDEX], _ParameterMediaElement[0], sSolutionTempPath });
                    MediaElement.Hash = (byte[])rowValues[HASH_FIELD_INDEX];
                    MediaElement.ID = (long)rowValues[ID_FIELD_INDEX];

                    _ParameterMediaElement[0] = null;
                    hashList.Add(MediaElement.ID, MediaElement);
                }

                // Nulls every value in the returned rows once the elements are built, dropping the
                // query list's references to the row data.
                for (int i = 0; i < DBQueryList.Count; i++) {
                    object[] row = (object[])DBQueryList[i];

                    for (int j = 0, count = row.GetLength(0); j < count; j++) {
                        row[j] = null;
                    }
                    row = null;
                }
            }
            return hashList;
        }

        /// <summary>
        /// Collects the IDs of all element rows, skipping the ID 0 counter row; returns an empty
        /// list when the query yields null.
        /// </summary>
        public Sydefen.Definitions.Lists.LongList GetAllMediaElementIDs() {
            var result = new Definitions.Lists.LongList();
            var DBQueryList = _DatabaseAccess.GetRowsFromTable(_TableName, ID_FIELD_NAME + " <> 0", null);

            if (DBQueryList != null) {
                foreach (object[] rowValues in DBQueryList) {                    
                    result.Add((long)rowValues[ID_FIELD_INDEX]);
                }

                for (int i = 0; i < DBQueryList.Count; i++) {
                    object[] row = (object[])DBQueryList[i];

                    for (int j = 0, count = row.GetLength(0); j < count; j++) {
                        row[j] = null;
                    }
                    row = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes every row whose ID is not in IdList. An empty list deletes all rows, counter
        /// included. The ID 0 counter row is also deleted unless 0 is in the list. Example: [10001,
        /// 10003] produces the condition " ID not in (10001,10003)". Errors, including a null list,
        /// are logged and not thrown.
        /// </summary>
        public void Reorganisation(List<long> IdList) {
            StringBuilder statement = new StringBuilder();
            try {
                if (IdList.Count < 1)
                    _DatabaseAccess.DeleteAllRows(_TableName);
                else {
                    statement.Append(" " + ID_FIELD_NAME + " not in (");
                    for (int i = 0; i < IdList.Count - 1; i++) {
                        statement.Append(IdList[i].ToString() + ",");
                    }
                    statement.Append(IdList[IdList.Count - 1].ToString() + ")");

                    _DatabaseAccess.DeleteRow(_TableName, statement.ToString());
                }
            } catch (Exception ex) {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

    }
}
