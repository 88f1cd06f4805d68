/*
 * Keeps a list of log lines in the one-column LoggingTextTable as a single serialized row.
 * Initialize creates the table if it is missing, and InsertLoggingData clears the table and writes
 * the whole list again. SelectLoggingFromDB reads the first row back and accepts either the XML
 * form or plain text split into lines. IsEmpty records whether a row is known to exist: null after
 * a clear or an empty read, false after a write or a plain-text read.
 */
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Serialization;
using System;
using System.Collections.Generic;

namespace Sydefen.Utils.Database.SpNetLogger
{
    public class SpNetLoggerDatabaseAccessLayer : IDatabaseAccessLayer
    {
        private IDatabaseAccess _DatabaseAccess;
        private String _TableName = String.Empty;
        bool? IsEmpty = null;

        public SpNetLoggerDatabaseAccessLayer()
        {
        }

        public void Initialize(String ComponentIdentifier, IDatabaseAccess acc)
        {
            if (acc != null)
            {
                _DatabaseAccess = acc;
                try
                {
                    _TableName = "LoggingTextTable";
                    this.CreateSpNetLoggerDataTable(this._TableName);
                }
                catch (System.Exception ex)
                {
                    // Exceptions from table creation are discarded.
                    ex.ToString();
                }
            }
        }

        private void CreateSpNetLoggerDataTable(String TableName)
        {
            if (!_DatabaseAccess.TableExists(TableName))
            {
                List<TableFieldDefinitionStruct> FieldStructList = new List<TableFieldDefinitionStruct>();
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("LoggingText", 0, typeof(String), false, false, true, false));
                _DatabaseAccess.CreateTable(TableName, FieldStructList);
                FieldStructList.Clear();
                FieldStructList = null;
            }
        }

        public void InsertLoggingData(List<String> LoggingList)
        {
            // Clearing first also resets IsEmpty to null, so the list is written as a fresh single
            // row in its own transaction.
            DeleteLoggingFromDB();
            // The whole list becomes one XML string, so every call rewrites all entries.
            string ser = XMLRWTools.SerializeToString(LoggingList, false);

            if (IsEmpty != null)
            {
                List<KeyValuePair<string, object>> fieldvaluepair = new List<KeyValuePair<string, object>>();
                fieldvaluepair.Add(new KeyValuePair<string, object>("LoggingText", ser));
                _DatabaseAccess.UpdateRow(_TableName, fieldvaluepair, String.Empty);
                return;
            }
            else
            {
                String[] FieldNames = new String[] { "LoggingText" };
                object[] FieldValues = new Object[] { ser };
                DBInsertList RowValueList = new DBInsertList();
                RowValueList.Add(FieldValues);
                _DatabaseAccess.InsertRowsIntoTableTransaction(_TableName, FieldNames, RowValueList);
            }

            IsEmpty = false;
        }

        public List<String> SelectLoggingFromDB()
        {
            List<String> Result = new List<String>();
            try
            {
                // Before Initialize, or after Uninitialize, an empty list is returned.
                if (_DatabaseAccess == null) return Result;
                DBQueryList RowList = _DatabaseAccess.GetRowsFromTableWithAdapter(_TableName, String.Empty);
                if (RowList.Count > 0)
                {
                    String ser = ((Object[])RowList[0])[0].ToString();

                    if (IsXml(ser))
                    {
                        Result = XMLRWTools.DeserializeFromString<List<String>>(typeof(List<String>), ser);
                    }
                    else
                    {
                        // Text that is not XML is read as lines, with \r removed so that both \n
                        // and \r\n line endings work.
                        string[] lines = ser.Split(new string[] { "\n" }, StringSplitOptions.None);
                        for (int i = 0; i < lines.Length; i++)
                        {
                            Result.Add(lines[i].Replace("\r", ""));
                        }
                        IsEmpty = false;
                    }
                }
                else
                {
                    IsEmpty = null;
                }
            }
            catch (System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
            return Result;
        }

        /// <summary>
        /// Null or empty text counts as XML; any other text counts as XML only if XElement.Parse
        /// accepts it as a single element.
        /// </summary>
        private bool IsXml(string s)
        {
            bool result = true;
            if (!String.IsNullOrEmpty(s))
            {
                try
                {
                    System.Xml.Linq.XElement.Parse(s);
                }
                catch (System.Xml.XmlException)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Removes all rows and marks the table as having no known row.
        /// </summary>
        public void DeleteLoggingFromDB()
        {
            _DatabaseAccess.DeleteAllRows(_TableName);
            IsEmpty = null;
        }

        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
                _DatabaseAccess = null;
            }
        }
    }
}
