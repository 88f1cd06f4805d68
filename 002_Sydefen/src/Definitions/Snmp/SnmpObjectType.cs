namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// Where a MIB node stands: a scalar leaf, a table, or a column of a table entry (read per
    /// row index).
    /// </summary>
    public enum SnmpObjectType
    {
        Leaf,
        Table,
        TableEntryColumnScalar,
        /// <summary>A column of a table, written by row (the Dart manager's name).</summary>
        TableRow
    }
}
