namespace SerialNET
{
    /// <summary>
    /// Defines the possible values of the serial port parity setting.
    /// </summary>
    public enum Parity
    {
        /// <summary>
        /// No parity.
        /// </summary>
        No = 0,
        /// <summary>
        /// Odd parity.
        /// </summary>
        Odd = 1,
        /// <summary>
        /// Even parity.
        /// </summary>
        Even = 2,
        /// <summary>
        /// Mark parity.
        /// </summary>
        Mark = 3,
        /// <summary>
        /// Space parity.
        /// </summary>
        Space = 4,
    }
}
