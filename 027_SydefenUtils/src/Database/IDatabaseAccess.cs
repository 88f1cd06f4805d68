using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Database;

namespace Sydefen.Utils.Database
{
    /// <summary>
    /// Access to one database file: tables, rows and the stored values of the runtime. The access
    /// layers (RunTimeData, media library, the components' databases) work only through this
    /// class; DatabaseAccessCreator hands out the implementation for a database type.
    /// </summary>
    public abstract class IDatabaseAccess
    {
        #region connection
        public abstract bool IsConnectionInitialized();
        public abstract bool InitializeConnectionToDatabase(string DatabaseName, List<KeyValuePair<string, string>> ConnectionSettings);
        public abstract void DisposeDatabaseConnection();
        public abstract bool ChangeDatabase(string DatabaseName);
        public abstract bool CreateNewDatabase(string DatabaseName, List<KeyValuePair<string, string>> ConnectionSettings = null);
        public abstract bool DatabaseExists(string DatabaseName);
        public abstract void CleanUpDb();
        #endregion

        #region tables
        public abstract bool CreateTable(string TableName, List<TableFieldDefinitionStruct> FieldDefinitions);
        public abstract DataTable GetColumnsNames(string TableName);
        public abstract bool AddColumn(string TableName, TableFieldDefinitionStruct FieldDefinition);
        public abstract void AddIndex(string TableName, string columnNames, bool unique);
        public abstract void SetIndex(string TableName, string IndexName, List<string> ColumnList, bool IsUnique);
        public abstract bool TableExists(string TableName);
        public abstract TableFieldDefinitionStruct SetFieldDefinition(string ColumnName, int ColumnSize, Type DataTypeDotNet,
            bool IsUnique = false, bool IsPrimaryKey = false, bool AllowDBNull = true, bool IsAutoIncrement = false);
        #endregion

        #region rows
        public abstract bool InsertRow(string TableName, string[] Columns, object[] Values);
        public abstract long InsertRowAndReturnRowId(string TableName, string[] Columns, object[] Values);
        public abstract bool InsertRowsIntoTable(string TableName, DBInsertList al);
        public abstract void InsertRowsIntoTableTransaction(string TableName, string[] Columns, DBInsertList al);
        public abstract bool DeleteAndInsertRowsIntoTableTransaction(string TableName, string[] Columns, DBInsertList al, string ChannelName = null, bool bDisplay = false);
        public abstract void DeleteRow(string TableName, string WhereCondition);
        public abstract void DeleteAllRows(string TableName);
        public abstract void UpdateRow(string TableName, List<KeyValuePair<string, object>> ColumnValueList, string WhereCondition);
        public abstract int UpdateRowEx(string TableName, List<KeyValuePair<string, object>> ColumnValueList, string WhereCondition);
        public abstract void GetAllRowsFromTable(string TableName, DBQueryList ResultList);
        public abstract DBQueryList GetRowsFromTable(string TableName, string Condition, List<string> Columns = null);
        public abstract DBQueryList GetRowsFromTableWithAdapter(string TableName, string Condition);
        public abstract int GetRowCount(string TableName, string Condition);
        #endregion

        #region statements
        public abstract DataTable QuerySqlStatement(string sSQL);
        public abstract DataTable QueryWithAdapter(string SQL);
        public abstract DBQueryList QueryWithAdapter(string TableName, string SQL);
        public abstract int ExecuteSQLStatement(string sSQL);
        public abstract long GetAggregateValue(string SQL);
        #endregion

        #region stored values
        public abstract void SetRTValueList(string TableName, UInt32 AutoIncrementID, RTValuesList ValueList);
        public abstract void SetNetValue(string TableName, UInt32 NetID, object Value);
        public abstract bool SetValue(string TableName, UInt32 ID, string Name, object Value);
        public abstract void SetValueWithType(string TableName, UInt32 ID, string Name, object Value, string type);
        public abstract bool SetRawValue(string TableName, UInt32 ID, string Name, string sType, string sAssemblyName, string Value);
        public abstract object GetValue(string TableName, UInt32 ID, string Name);
        public abstract NetValueList GetNetValues(string TableName);
        public abstract void SetNetValues(string TableName, NetValueList netValues);
        public abstract IEnumerable GetValues(string TableName, UInt32 ID);
        public abstract DataTable GetRawValues(string TableName, UInt32 ID);
        public abstract bool RemoveStoreData(string TableName, UInt32 ID);
        #endregion
    }
}
