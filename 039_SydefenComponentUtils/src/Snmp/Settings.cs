namespace Sydefen.ComponentUtils.Snmp;

/// <summary>
/// class that contains the SnmpWrapper settings
/// </summary>
public class Settings
{
    /// <summary>
    /// Timeout for get and set requests
    /// </summary>
    public int Timeout;

    /// <summary>
    /// Number of retries for get and set requests
    /// </summary>
    public int Retries;

    /// <summary>
    /// Time out in ms for get table requests
    /// </summary>
    public int TimeoutGetTableRequest;

    /// <summary>
    /// Request values one after the other to prevent overload of clients 
    /// </summary>
    public bool SequentialUpdate;

    /// <summary>
    /// Time to wait between cycles in sequential update mode
    /// </summary>
    public int CyclicUpdateDelay;

    /// <summary>
    /// First table index (should be 0 or 1)
    /// </summary>
    public int FirstTableIndex = 1;

    /// <summary>
    /// Only update the SNMP Objects that are actually used
    /// </summary>
    /// /// <remarks>
    /// if SequentialUpdate is set to false,
    /// this functionality is bypassed (all objects will be read)
    /// </remarks>
    public bool ReadOnlyUsedObjects;

    /// <summary>
    /// Defines wether the Oids are spelled with a leading "0" or not
    /// </summary>
    public bool ManagerAdds0ToOid;

    /// <summary>
    /// Use german / european comma instead of international decimal separator
    /// </summary>
    public bool UseComaAsDecimalSeparator;
}
