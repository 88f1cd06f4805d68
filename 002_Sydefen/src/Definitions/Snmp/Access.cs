namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// Access of a MIB node as the Dart library gives it (MAX-ACCESS with the notify and create
    /// forms). readWrite is another name of ReadWrite.
    /// </summary>
    public enum Access
    {
        ReadWrite = 0,
        Read,
        Create,
        NotifyOnly,
        NotifyRead,
        NotifyReadCreate,
        NotifyReadWrite,
        NotAccessible,
        readWrite = ReadWrite,
        NotAccesible = NotAccessible,
        // the names the MIB node editor shows
        ReadOnly = Read,
        ReportOnly = NotifyOnly,
        Uninitialized = NotAccessible + 1,
        WriteOnly,
        ReadWriteCreate
    }
}
