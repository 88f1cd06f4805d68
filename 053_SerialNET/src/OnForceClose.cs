namespace SerialNET
{
    /// <summary>
    /// Indicates that the serial port has been forced closed.
    /// </summary>
    /// <param name="ErrorCode">The error code indicating the failure type.</param>
    public delegate void OnForceClose(int ErrorCode);
}
