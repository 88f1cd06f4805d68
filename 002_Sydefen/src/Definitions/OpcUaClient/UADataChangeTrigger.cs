namespace Sydefen.Definitions.OpcUaClient
{
    /// <summary>
    /// What counts as a change of a monitored item: its status, its status or value, or also its
    /// time stamp (the names of the OPC UA data change filter, which the client parses).
    /// </summary>
    public enum UADataChangeTrigger
    {
        Status,
        StatusValue,
        StatusValueTimestamp
    }
}
