namespace SerialNET
{
    /// <summary>
    /// Defines the possible values of the serial port stop bit setting.
    /// </summary>
    public enum StopBits
    {
        /// <summary>
        /// One stop bit.
        /// </summary>
        One = 0,
        /// <summary>
        /// One and one half stop bits.
        /// </summary>
        OneAndOneHalf = 1,
        /// <summary>
        /// Two stop bits.
        /// </summary>
        Two = 2,
    }
}
