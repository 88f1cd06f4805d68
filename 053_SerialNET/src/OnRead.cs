namespace SerialNET
{
    /// <summary>
    /// Delivers data read from the serial port.
    /// </summary>
    public delegate void OnRead(string Data);
}
