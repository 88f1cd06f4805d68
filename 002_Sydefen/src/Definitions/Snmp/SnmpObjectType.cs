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
        TableRow,

        // The other kinds of MIB nodes, and the names the components and editors give them.
        Module,
        Notification,
        Trap,
        Action,
        Indentifier,
        ObjectGroup,
        TableIndex,
        Unknow,
        SCALAR = Leaf,
        Scalar = Leaf,
        Object = Leaf,
        TABLE = Table,
        TableColumn = TableEntryColumnScalar,
        Column = TableEntryColumnScalar,
        ROW = TableRow,
        Row = TableRow,
        TableEntry = TableRow,
        NOTIFICATION = Notification,
        TRAP = Trap,
        ACTION = Action
    }
}
