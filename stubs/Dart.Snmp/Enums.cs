// Stand-in for Dart PowerSNMP (Dart.Snmp): the enumerations the callers name. Several values carry the
// other names the callers write for them.
namespace Dart.Snmp
{
    public enum SnmpVersion
    {
        V1 = 0,
        V2C = 1,
        V3 = 3,
        Ver1 = V1,
        Ver2 = V2C,
        Ver3 = V3,
        ONE = V1,
        TWO = V2C,
        THREE = V3,
        Three = V3
    }

    public enum AuthenticationProtocol
    {
        None,
        MD5,
        SHA,
        Sha = SHA
    }

    public enum PrivacyProtocol
    {
        None,
        DES,
        TripleDES,
        AES,
        Aes128,
        Aes192,
        Aes256,
        AesExtended,
        Unknown,
        DESProtocol = DES,
        DesProtocol = DES,
        Des = DES,
        TripleDes = TripleDES
    }

    /// <summary>Access of a MIB object (MAX-ACCESS / ACCESS clause).</summary>
    public enum Access
    {
        Uninitialized,
        NotAccessible,
        NotifyOnly,
        NotifyRead,
        NotifyReadWrite,
        NotifyReadCreate,
        Read,
        ReadWrite,
        ReadCreate,
        ReadWriteCreate,
        WriteOnly,
        ReportOnly,
        Create,
        ReadOnly = Read,
        readWrite = ReadWrite
    }

    /// <summary>What a MIB node is: a branch (Object), a scalar (Node), a table with its rows, columns and
    /// index columns, a notification or a group.</summary>
    public enum Usage
    {
        Object,
        Node,
        Variable,
        Table,
        TableRow,
        TableColumn,
        TableIndex,
        MibTable,
        Notification,
        Group,
        READ_WRITE
    }

    public enum Status
    {
        current,
        deprecated,
        obsolete,
        mandatory,
        optional
    }

    public enum ErrorStatus
    {
        NoError = 0,
        TooBig = 1,
        NoSuchName = 2,
        BadValue = 3,
        ReadOnly = 4,
        GenErr = 5,
        NoAccess = 6,
        WrongType = 7,
        WrongLength = 8,
        WrongEncoding = 9,
        WrongValue = 10,
        NoCreation = 11,
        InconsistentValue = 12,
        ResourceUnavailable = 13,
        CommitFailed = 14,
        UndoFailed = 15,
        AuthorizationError = 16,
        NotWritable = 17,
        InconsistentName = 18
    }

    /// <summary>Nodes of the system group (SNMPv2-MIB) that Mib.CreateVariable knows without a parsed module.</summary>
    public enum NodeName
    {
        sysDescr,
        sysObjectID,
        sysUpTime,
        sysContact,
        sysName,
        sysLocation,
        sysServices,
        sysORLastChange,
        SysDescr = sysDescr,
        SysObjectId = sysObjectID,
        SysUpTime = sysUpTime,
        SysContact = sysContact,
        SysName = sysName,
        SysLocation = sysLocation,
        SysServices = sysServices,
        SysORLastChange = sysORLastChange
    }
}
