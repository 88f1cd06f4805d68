namespace Sydefen.ComponentUtils.OPC.Client
{ 
  /// <summary>
  /// Settings class to handle some options of an OpcUAClient
  /// </summary>
  public class OpcClientSettings
  {


    /// <summary>
    /// Only applies to OPC UA: Subscribe node by node (true) or all nodes at once(false)
    /// </summary>
    public bool PerformSubscriptionPerObject = false;

    /// <summary>
    /// Timeout when connectiing to opc ua server in seconds
    /// </summary>
    public int TimeoutS;

    /// <summary>
    /// Interalt hwne trying to reconnect after connection loss in seconds
    /// </summary>
    public int RetryIntervalS;

    /// <summary>
    /// Interval to try to read a node to check the connection in seconds
    /// </summary>
    public int ConnectionCheckIntervalS;
  }
}
