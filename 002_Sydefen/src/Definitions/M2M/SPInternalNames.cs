namespace Sydefen.Definitions.M2M
{
    /// <summary>
    /// The names of the M2M component's own shared properties (as its descriptions name them).
    /// </summary>
    public static class SPInternalNames
    {
        public const string SINGLE_REQUEST = "SingeRequest";
        public const string CYCLIC_REQUEST = "CyclicRequest";
        public const string READ_DELAY = "ReadDelay";
        public const string DO_DEBUG_OUTPUT = "DebugOutput";
        public const string CONNECTED = "Connected";
        public const string DriverOnOff = "SpDriverOnOff";
    }
}
