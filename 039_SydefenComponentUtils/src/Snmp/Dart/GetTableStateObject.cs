namespace Sydefen.ComponentUtils.Snmp.Dart
{
    /// <summary>
    /// What a table request of the Dart manager carries to its worker: the table's node and how
    /// many rows to read.
    /// </summary>
    public class GetTableStateObject
    {
        public global::Dart.Snmp.MibNode MibNode;
        public int numberOfRows;
    }
}
