namespace Sydefen.Definitions.OpcUaClient
{
    /// <summary>
    /// Which way a node's value goes: read from the server (Read, Input), written to it (Write,
    /// Out) or both. The OPC components and editors name the same directions differently, so each
    /// direction has all its names; the DA and XML-DA nodes share it.
    /// </summary>
    public enum OpcNodeDataDirection
    {
        Read = 0,
        Input = 0,
        Write = 1,
        Out = 1,
        WRITE = 1,
        ReadWrite = 2,
        InOut = 2,
        InputOutput = 2,
        READWRITE = 2,
        OPC_NODE_DATA_DIRECTION_READ_WRITE = 2,
        /// <summary>
        /// The editors' mark of a node whose direction is not set yet.
        /// </summary>
        None = 3,
        Unknown = 3
    }
}
