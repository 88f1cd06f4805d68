/*
 * Loads tab- or otherwise-separated text, read from a file or given directly as a string, into a
 * single table named "DataSource", and later reads that table back or appends rows to it. The
 * import drops any existing table, builds one string column per header field, and inserts all
 * remaining lines in one transaction. GetDataSource reads the whole table, and AddNewRecord uses
 * it to learn the current column order. Every member relies on the access object passed to
 * Initialize, and Uninitialize disposes its connection.
 */
using System.Collections.Generic;
using System.Data;
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;

namespace Sydefen.Utils.Database.LookupEditor
{
    public class LookupEditorDatabaseAccessLayer : IDatabaseAccessLayer
    {
        #region variables

        /// <summary>
        /// Stays null until Initialize receives a non-null access object. Calls made before then
        /// fail inside their try blocks and are only logged.
        /// </summary>
        private IDatabaseAccess _DatabaseAccess = null;

        /// <summary>
        /// The table is dropped and recreated on every import, so it only ever holds the most
        /// recently imported data.
        /// </summary>
        private string _TableName = "DataSource";
        #endregion

        #region database methode


        /// <summary>
        /// ComponentIdentifier is not used. A null acc keeps any access object set earlier.
        /// </summary>
        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            if (acc != null)
            {
                _DatabaseAccess = acc;
            }
        }

        /// <summary>
        /// When IsText is true, CSVFileOrString holds the data itself. Otherwise it is a file path,
        /// and a missing file returns without changing anything. Any failure is logged, not thrown.
        /// </summary>
        public void GetDataSourceFromCsv(string CSVFileOrString, char Separator = '\t', bool IsText = false)
        {
            try
            {
                string[] dataLines = null;
                if (!string.IsNullOrEmpty(CSVFileOrString))
                {
                    if (!IsText)
                    {
                        if (!System.IO.File.Exists(CSVFileOrString))
                        {
                            return;
                        }
                    }
                    // The old table is dropped before the input is parsed, because its columns
                    // come from the new header. If a later step fails, no table is left.
                    if (_DatabaseAccess.TableExists(_TableName))
                    {
                        _DatabaseAccess.ExecuteSQLStatement(string.Format("DROP TABLE [{0}]", _TableName));
                    }
                    if (IsText)
                    {
                        List<string> lines = new List<string>();
                        foreach (string line in CSVFileOrString.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.RemoveEmptyEntries))
                        {
                            lines.Add(line);
                        }
                        dataLines = lines.ToArray();
                    }
                    else
                    {
                        if (!System.IO.File.Exists(CSVFileOrString))
                        {
                            return;
                        }
                        dataLines = System.IO.File.ReadAllLines(CSVFileOrString);
                    }
                    string[] dataValues = dataLines[0].Split(Separator);
                    int valuesAmount = dataValues.GetLength(0);
                    string[] columnFields = new string[valuesAmount];
                    List<TableFieldDefinitionStruct> fieldDefinitionStructList = new List<TableFieldDefinitionStruct>();
                    for (int z = 0; z < valuesAmount; z++)
                    {
                        // Spaces become underscores and the listed characters are removed, with
                        // "!=" removed only as a pair. For example, "Unit Price %" becomes
                        // "Unit_Price_" and then "Unit_Price_".
                        string colName = dataValues[z].Replace(' ', '_').Replace("'", string.Empty).Replace("+", string.Empty).Replace("<", string.Empty).Replace(">", string.Empty).Replace("&", string.Empty).Replace("-", string.Empty).Replace("%", string.Empty).Replace("*", string.Empty).Replace("~", string.Empty).Replace("!=", string.Empty);
                        // Every column is defined as a string of length 255, whatever the data
                        // holds.
                        fieldDefinitionStructList.Add(_DatabaseAccess.SetFieldDefinition(colName, 255, typeof(string), false, false, true, false));
                        columnFields[z] = colName;
                    }

                    _DatabaseAccess.CreateTable(_TableName, fieldDefinitionStructList);

                    DBInsertList namevalues = new DBInsertList();
                    for (int x = 1; x < dataLines.GetLength(0); x++)
                    {
                        object[] values = new object[valuesAmount];
                        dataValues = dataLines[x].Split(Separator);
                        // A line whose field count differs from the header still adds a row, with
                        // every value left null.
                        if (dataValues.Length == valuesAmount)
                        {
                            for (int element = 0; element < valuesAmount; element++)
                            {
                                values[element] = dataValues[element];
                            }
                        }
                        namevalues.Add(values);
                    }
                    _DatabaseAccess.InsertRowsIntoTableTransaction(_TableName, columnFields, namevalues);
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns null if the query throws. Callers such as AddNewRecord check for that.
        /// </summary>
        public DataTable GetDataSource()
        {
            DataTable dataTabel = null;
            try
            {
                dataTabel = _DatabaseAccess.QuerySqlStatement(string.Format("SELECT * FROM [{0}]", _TableName));
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return dataTabel;
        }

        public void AddNewRecord(object[] NewRecord)
        {
            string[] columnFields = null;
            try
            {
                DataTable tab = GetDataSource();
                if (tab != null)
                {
                    // The column names are read from the live table, so NewRecord must give its
                    // values in the table's column order.
                    columnFields = new string[tab.Columns.Count];
                    for (int c = 0; c < tab.Columns.Count; c++)
                    {
                        columnFields[c] = tab.Columns[c].ColumnName;
                    }
                    _DatabaseAccess.InsertRow(_TableName, columnFields, NewRecord);
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
            }
        }
        #endregion
    }
}
