using System;

namespace Sydefen.Definitions.Database
{
    /// <summary>
    /// Definition of a column of a database table that is to be created.
    /// </summary>
    public struct TableFieldDefinitionStruct
    {
        public string ColumnName;

        /// <summary>
        /// Length of text columns.
        /// </summary>
        public int ColumnSize;

        public Type DataTypeDotNet;

        public bool IsUnique;

        public bool IsPrimaryKey;

        public bool AllowDBNull;

        public bool IsAutoIncrement;
    }
}
