namespace Sydefen.ComponentUtils.OPC.Client
{
    /// <summary>
    /// How the OPC client wrapper keeps its connection: the session timeout and the retry interval
    /// handed to the client, the interval of the connection check (all in s), and whether each
    /// node gets its own subscription call.
    /// </summary>
    public class OpcClientSettings
    {
        public int TimeoutS { get; set; } = 2;
        public int RetryIntervalS { get; set; } = 2;
        public int ConnectionCheckIntervalS { get; set; } = 10;
        public bool PerformSubscriptionPerObject { get; set; }
    }
}
