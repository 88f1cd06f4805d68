/*
 * Keeps user names and passwords in a table named "PbxUserTable", which Initialize creates with
 * ID, UserName and Password columns if it does not yet exist. GetUserInfoContainer turns the
 * stored rows into SipUserInfo entries. The two import methods replace the stored users, one from
 * a separator-delimited file and one from a PBXUserAccountList. The CSV import saves the existing
 * rows, deletes them, inserts the new rows in one transaction, and puts the saved rows back if
 * that insert fails.
 */
using System.Collections.Generic;
using System.Data;
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.PBX;

namespace Sydefen.Utils.Database.PBX
{
    public class PBXDatabaseAccessLayer : IDatabaseAccessLayer
    {
        private IDatabaseAccess _DatabaseAccess = null;

        private string _DatabaseName = string.Empty;
        /// <summary>
        /// Stays null until Initialize receives a non-null access object.
        /// </summary>
        private string _TableName = null;

        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            if (acc != null)
            {
                _DatabaseAccess = acc;
                try
                {
                    _TableName = "PbxUserTable";
                    CreatePbxDataTable(_TableName);
                }
                catch (System.Exception ex)
                {
                    // Errors from creating the table are not logged or thrown, so Initialize
                    // always returns normally.
                    ex.ToString();
                }
            }
        }

        private void CreatePbxDataTable(string TableName)
        {
            if (!_DatabaseAccess.TableExists(TableName))
            {
                SimpleTrace.Verbose("Creating table PlotterDataTable: " + TableName);
                List<TableFieldDefinitionStruct> fieldDefinitionStructList;
                fieldDefinitionStructList = new List<TableFieldDefinitionStruct>();
                // Column order matters, because the readers below take UserName and Password by
                // position 1 and 2, with ID at position 0.
                fieldDefinitionStructList.Add(_DatabaseAccess.SetFieldDefinition("ID", 10, typeof(int), false, true, false, false));
                fieldDefinitionStructList.Add(_DatabaseAccess.SetFieldDefinition("UserName", 255, typeof(string), false, false, false, false));
                fieldDefinitionStructList.Add(_DatabaseAccess.SetFieldDefinition("Password", 255, typeof(string), false, false, false, false));
                _DatabaseAccess.CreateTable(TableName, fieldDefinitionStructList);
                fieldDefinitionStructList.Clear();
                fieldDefinitionStructList = null;
            }
        }

        /// <summary>
        /// Returns a possibly partial container when a query or a cast fails. The error is logged,
        /// not thrown.
        /// </summary>
        public SipUserInfoContainer GetUserInfoContainer()
        {
            SipUserInfoContainer container = new SipUserInfoContainer();
            try
            {
                DataTable dataTabel = _DatabaseAccess.QuerySqlStatement(string.Format("SELECT * FROM [{0}]", _TableName));
                if (dataTabel.Rows.Count > 0)
                {
                    foreach (DataRow row in dataTabel.Rows)
                    {
                        // The cast to string throws if a stored value is DBNull, which stops
                        // filling the container at that row.
                        container.AddUserInfo(new SipUserInfo((string)row.ItemArray[1], (string)row.ItemArray[2]));
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return container;
        }

        public void ImportDataFromCsv(string CSVFilePathName, char Seperator = ';')
        {
            try
            {
                if (System.IO.File.Exists(CSVFilePathName))
                {
                    string[] dataLines = System.IO.File.ReadAllLines(CSVFilePathName);
                    string[] dataValues;
                    string[] columnFields = new string[] { "UserName", "Password" };
                    DBInsertList namevalues = new DBInsertList();
                    // There is no header line, so every line is data. Only lines with exactly two
                    // fields are kept; for example, "user1;pw1" gives the values "user1" and
                    // "pw1", while "a;b;c" is skipped.
                    for (int element, x = 0; x < dataLines.Length; x++)
                    {
                        object[] values = new object[2];
                        dataValues = dataLines[x].Split(Seperator);
                        if (dataValues.Length == 2)
                        {
                            for (element = 0; element < 2; element++)
                            {
                                values[element] = dataValues[element];
                            }
                            namevalues.Add(values);
                        }
                    }
                    DBInsertList previousValues = new DBInsertList();
                    // Existing rows are saved and deleted only if at least one valid line was
                    // found. Otherwise the table is left as it was, and the insert below receives
                    // an empty list.
                    if (namevalues.Count > 0)
                    {
                        DataTable existingTable = _DatabaseAccess.QuerySqlStatement(string.Format("SELECT * FROM [{0}]", _TableName));
                        foreach (DataRow row in existingTable.Rows)
                        {
                            // Only UserName and Password are saved, matching the columns used to
                            // insert them again.
                            previousValues.Add(new object[] { row.ItemArray[1], row.ItemArray[2] });
                        }
                        _DatabaseAccess.ExecuteSQLStatement(string.Format("DELETE FROM [{0}]", _TableName));
                    }
                    try
                    {
                        _DatabaseAccess.InsertRowsIntoTableTransaction(_TableName, columnFields, namevalues);
                    }
                    catch
                    {
                        if (previousValues.Count > 0)
                        {
                            _DatabaseAccess.InsertRowsIntoTableTransaction(_TableName, columnFields, previousValues);
                        }
                        // Rethrowing sends the error to the outer catch, which logs it, so the
                        // caller never sees it.
                        throw;
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// This method has no try block, so database errors reach the caller. A null list throws
        /// when the foreach starts.
        /// </summary>
        public void ImportDataFromComponentProperty(PBXUserAccountList UserAccountList)
        {
            string[] columnFields = new string[] { "UserName", "Password" };
            DBInsertList namevalues = new DBInsertList();
            foreach (PBXUserAccount acc in UserAccountList)
            {
                namevalues.Add(new object[] { acc.UserName, acc.Password });
            }
            // An empty list leaves the existing users in place. The insert call still runs with no
            // rows.
            if (namevalues.Count > 0)
            {
                _DatabaseAccess.ExecuteSQLStatement(string.Format("DELETE FROM [{0}]", _TableName));
            }
            _DatabaseAccess.InsertRowsIntoTableTransaction(_TableName, columnFields, namevalues);
        }


        /// <summary>
        /// Disposes the connection held by the access object passed to Initialize.
        /// </summary>
        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
            }
        }
    }
}
