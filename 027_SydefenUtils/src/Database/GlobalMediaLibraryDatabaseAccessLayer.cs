using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

namespace Sydefen.Utils.Database
{
    /// <summary>
    /// Stores the media elements of the global media library (images, videos, sounds and brushes
    /// the user keeps for all his solutions) in one table, one row an element: its ID, its type,
    /// its value and its thumbnail (PNG). An element is built again from its type's (value,
    /// thumbnail) constructor.
    /// </summary>
    public class GlobalMediaLibraryDatabaseAccessLayer
    {
        #region Global MediaLibraryTable Database definitions
        private const string _TableName = "GlobalMediaLibraryTable";
        private const string ID_FIELD_NAME = "ID";
        private const string TYPE_FIELD_NAME = "Type";
        private const string VALUE_FIELD_NAME = "Value";
        private const string THUMBNAIL_FIELD_NAME = "Thumbnail";
        private static readonly string[] COLUMNS = { ID_FIELD_NAME, TYPE_FIELD_NAME, VALUE_FIELD_NAME, THUMBNAIL_FIELD_NAME };
        #endregion

        #region private variables
        private IDatabaseAccess _DatabaseAccess;
        private readonly object _Lock = new object();
        #endregion

        #region public methods
        /// <summary>
        /// Opens (and creates where missing) the library's database and its table.
        /// </summary>
        public void Initialize(string DatabasePathAndName, Definitions.DatabaseDef.DatabaseType DBType)
        {
            _DatabaseAccess = DatabaseAccessCreator.CreateDatabaseAccess(DBType);
            _DatabaseAccess.InitializeConnectionToDatabase(DatabasePathAndName, new List<KeyValuePair<string, string>>());
            if (!_DatabaseAccess.TableExists(_TableName))
            {
                List<Definitions.Database.TableFieldDefinitionStruct> fields = new List<Definitions.Database.TableFieldDefinitionStruct>()
                {
                    _DatabaseAccess.SetFieldDefinition(ID_FIELD_NAME, 0, typeof(long), false, true, false, false),
                    _DatabaseAccess.SetFieldDefinition(TYPE_FIELD_NAME, 255, typeof(string), false, false, false, false),
                    _DatabaseAccess.SetFieldDefinition(VALUE_FIELD_NAME, 0, typeof(byte[]), false, false, false, false),
                    _DatabaseAccess.SetFieldDefinition(THUMBNAIL_FIELD_NAME, 0, typeof(byte[]), false, false, false, false)
                };
                _DatabaseAccess.CreateTable(_TableName, fields);
            }
        }

        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
                _DatabaseAccess = null;
            }
        }

        /// <summary>
        /// Stores an element under the next free ID, which it gets and which is returned.
        /// </summary>
        public long AddNewMediaElement(Definitions.MediaManager.AMediaElementInfo me)
        {
            lock (_Lock)
            {
                long nID = _DatabaseAccess.GetAggregateValue(string.Format("SELECT MAX({0}) FROM {1}", ID_FIELD_NAME, _TableName)) + 1;
                me.ID = nID;
                _DatabaseAccess.InsertRow(_TableName, COLUMNS, new object[] { nID, me.GetType().FullName, me.GetValueAsByteArray(), ToPng(me.GetThumbnail()) });
                return nID;
            }
        }

        public void RemoveMediaElement(long ID)
        {
            _DatabaseAccess.DeleteRow(_TableName, ID_FIELD_NAME + " = " + ID.ToString());
        }

        /// <summary>
        /// The element with this ID; null if there is none.
        /// </summary>
        public Definitions.MediaManager.AMediaElementInfo GetMediaElementOfID(long ID)
        {
            Definitions.Lists.MediaElementInfoList list = QueryData(ID_FIELD_NAME + " = " + ID.ToString());
            return list.Count > 0 ? list[0] : null;
        }

        public Definitions.Lists.MediaElementInfoList GetAllMediaElements()
        {
            return QueryData(null);
        }

        /// <summary>
        /// The elements of exactly this type.
        /// </summary>
        public Definitions.Lists.MediaElementInfoList GetAllMediaElementsOfTheSameType(Type tp)
        {
            return QueryData(TYPE_FIELD_NAME + " = '" + tp.FullName.Replace("'", "''") + "'");
        }
        #endregion

        #region private methods
        private Definitions.Lists.MediaElementInfoList QueryData(string Condition)
        {
            Definitions.Lists.MediaElementInfoList result = new Definitions.Lists.MediaElementInfoList();
            Definitions.Lists.DBQueryList rows = _DatabaseAccess.GetRowsFromTable(_TableName, Condition, new List<string>(COLUMNS));
            if (rows == null)
            {
                return result;
            }
            foreach (object[] row in rows)
            {
                try
                {
                    Type type = typeof(GlobalMediaLibraryDatabaseAccessLayer).Assembly.GetType((string)row[1]);
                    Definitions.MediaManager.AMediaElementInfo me = (Definitions.MediaManager.AMediaElementInfo)Activator.CreateInstance(type, row[2] as byte[], row[3] as byte[]);
                    me.ID = Convert.ToInt64(row[0]);
                    result.Add(me);
                }
                catch (Exception ex)
                {
                    Definitions.SimpleTrace.Error("Media element not read: " + ex.Message);
                }
            }
            return result;
        }

        private static byte[] ToPng(System.Drawing.Image image)
        {
            if (image == null)
            {
                return new byte[0];
            }
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
        #endregion
    }
}
